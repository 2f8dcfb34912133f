/*
 * Runs the startup update flow of a Unity client. Start either opens the language chooser, skips
 * straight to Director initialization when debugging, or begins the checks. The client check reads
 * a JSON descriptor, compares System.Version values and offers to download and launch a newer
 * installer. Declining, or already being current, leads to the resource check. That check compares
 * a numeric version from an encrypted local file with the server's, downloads changed patch files
 * one at a time, verifies their MD5 and writes them under StreamingAssets. HotfixFinish ends most
 * paths by initializing Director once, or by showing the Lua login panel when Director is already
 * initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;

namespace DalreNo
{
    // 启动项 负责资源热更
    public class Launch : Translatable
    {
        /// <summary>
        /// Shown during both checks. CheckClientVersionCallback hides it with alpha 0 while the
        /// update box is open, and CheckResourceVersion sets alpha back to 1.
        /// </summary>
        [SerializeField]
        UIPanel hotfixPanel;        // 热更面板
        [SerializeField]
        UILabel hotfixLabel;        // 热更标签
        [SerializeField]
        UIProgressBar progressBar;  // 进度条

        [SerializeField]
        HotfixMessageBox messageBoxPanel;   // 信息框
        [SerializeField]
        HotfixConfirmBox confirmBoxPanel;   // 确认框

        /// <summary>
        /// Used twice: first to ask whether to fetch the new client, then, with
        /// DownloadBoxprogressBar and DownLoadLabel made visible, to show that download's progress.
        /// </summary>
        [SerializeField]
        HotfixConfirmBox DownloadBoxPanel; // 确认下载框
        [SerializeField]
        UIProgressBar DownloadBoxprogressBar;//下载进度条
        [SerializeField]
        UILabel DownLoadLabel;      //下载提示标签
        [SerializeField]
        UIPanel languagePanel;      // 语言设置面板
        [SerializeField]
        UIPanel LoginPanel;         // 登录面板
        /// <summary>
        /// Its first child holds the toggle sprite. The sprite name GameSwitch2 is the stored state
        /// meaning the user asked not to be prompted again.
        /// </summary>
        [SerializeField]
        UILabel notShowLab;         // 不再提示标签  
        [SerializeField] UITexture textureBg;

        /// <summary>
        /// Filled by JsonUtility from the client version descriptor; this class reads only version
        /// and win_url.
        /// </summary>
        [Serializable]
        class ClientVersionJson
        {
            public string name;     // 产品名称
            public string version;  // 版本号
            public string url;      // 安装包链接
            public string win_url;  //下载

            public string forced;   //是否强制下载
        }

        /// <summary>
        /// Describes both the server patch descriptor and the decrypted local resource info.
        /// version is parsed as a long, patchs lists files with their expected MD5, and drops lists
        /// paths to delete. Paths are appended directly to streamingAssetsPath, so they need a
        /// leading separator.
        /// </summary>
        [Serializable]
        public class ResourceVersionJson
        {
            [Serializable]
            public class Patch
            {
                public string res_id;
                public string url;
                public string path;
                public string md5;
            }

            [Serializable]
            public class Drop
            {
                public string path;
            }

            public string version;
            public Patch[] patchs;
            public Drop[] drops;
        }


        /// <summary>
        /// Static initializers run once when the type is first used, so these URLs keep the values
        /// Public gave at that moment.
        /// </summary>
        public static string clientDownloadUrl = Public.instance.downloadSoftware;
        public static string clientVersionUrl = Public.Setting("https://oss.example") + "/dalreno/appversion/update.dalreno.json.txt";    // 客户端版本检查Url
        public static string resourceVersionUrl = Public.Setting("https://oss.example") + "/dalreno/patchs/dalreno.patchs.info.json";   // 资源版本检查Url
        /// <summary>
        /// Same file GetLocalResInfo reads. It is rewritten, encrypted, after a successful patch.
        /// </summary>
        public static string localResInfo = Application.streamingAssetsPath + "/ab";  // 本地资源信息路径

        bool doingHotfix;       // 正在执行热更
        long patchLength;
        bool isAbort;
        /// <summary>
        /// One length per patch whose local MD5 differs, in patch order. DownloadPatch consumes
        /// these by position, so both passes over json.patchs must select the same patches in the
        /// same order.
        /// </summary>
        List<long> ContentLengths = new List<long>();

        private void Awake()
        {
            
            // Runs before Start. The scene's default texture stays when the bundle yields null.
            Texture2D temp = SingletonMono<AssetBundleManager>.instance.LoadRes<Texture2D>("ab02", "background");
            if (temp != null)
            {
                textureBg.mainTexture = temp;
            }
            
        }

        void Start()
        {
            // An empty default language means no language has been chosen yet, so the chooser is
            // shown and no update check starts here.
            if(SingletonObject<LocalizationManager>.instance.GetDefaultLanguage() == "")
            {
                languagePanel.gameObject.SetActive(true);
                languagePanel.GetComponent<LaunchChooseLanguage>().Init();
            }
            else if(Director.Debuging)
            {
                HotfixFinish();
            }
            else
            {
                HotfixStart();
            }
            
        }

        // 热更新开始
        public void HotfixStart()
        {
            // When Director is already initialized, for example on returning to this scene, no
            // check runs and only the Lua login panel is shown.
            if (!SingletonMono<Director>.instance.Initialized)
			{
                // The default of 1 runs the client check. 0 is stored only when the user ticks the
                // opt-out and cancels the update box, and it skips straight to resources.
                if (PlayerPrefs.GetInt("DontUpdateVersion", 1) == 0)
                {
                    hotfixPanel.gameObject.SetActive(true);
                    CheckResourceVersion();
                }
                else
                {
                    hotfixPanel.gameObject.SetActive(true);
                    CheckClientVersion();
                }
            }
			else
			{
                SingletonObject<LuaManager>.instance.DoString("LoginPanel:Show()");
            }
        }

        // 热更新结束
        void HotfixFinish()
        {
            // Guards Director.Init so it runs only while Director is uninitialized.
            if (!SingletonMono<Director>.instance.Initialized)
            {
                doingHotfix = false;
                hotfixPanel.gameObject.SetActive(false);
                SingletonMono<Director>.instance.Init();
            }
            else
            {
                SingletonObject<LuaManager>.instance.DoString("LoginPanel:Show()");
            }
        }

        // 客户端版本检查
        void CheckClientVersion()
        {
            doingHotfix = true;
            hotfixPanel.gameObject.SetActive(true);
            hotfixLabel.text = T("Checking update");
            // The callback receives the response body as a string.
            SingletonMono<HttpRequest>.instance.Get(clientVersionUrl, CheckClientVersionCallback);
        }

        // 客户端版本检查回调
        void CheckClientVersionCallback(string result)
        {
            
            ClientVersionJson json = null;
            // A body that fails to parse is logged and leaves json null, which skips all updating
            // through HotfixFinish.
            try
            {
                json = JsonUtility.FromJson<ClientVersionJson>(result);
            }
            catch
            {
                Utils.WriteLog(result);
            }
            if (json != null)
            {
                // System.Version compares component by component as numbers, so 1.2.10 is greater
                // than 1.2.9, where a string comparison would say otherwise.
                Version localVersion = new Version(Application.version);
                Version serverVersion = new Version(json.version);
                if (localVersion < serverVersion)              // 增量包版本若比当前版本高 则进行更新
                {
                    doingHotfix = false;
                    hotfixPanel.alpha = 0;
                    string message = T("Current version need update") + "\n" + Application.version + "<" + json.version + "\n" + T("Click ok to update") + "\n" + T("Click cancel to ignore");
                    DownloadBoxPanel.ClearokButtonDelegate();
                    DownloadBoxprogressBar.alpha = 0;
                    DownLoadLabel.alpha = 0;
                    notShowLab.text = T("Dont Show Update");
                    // Each click swaps between the two sprite names. The cancel handler reads the
                    // name back as the opt-out flag.
                    UIEventListener.Get(notShowLab.transform.GetChild(0).gameObject).onClick = ((o) =>
                    {
                        UISprite sprite = o.GetComponent<UISprite>();
                        if (sprite.spriteName == "GameSwitch1")
                        {
                            sprite.spriteName = "GameSwitch2";
                        }
                        else
                        {
                            sprite.spriteName = "GameSwitch1";
                        }
                    });
                    // OK hides the opt-out label and starts the installer download. Cancel
                    // optionally persists the opt-out and then continues with the resource check.
                    DownloadBoxShow(T("Message"), message, o =>
                    {
                        notShowLab.alpha = 0;
                        StartCoroutine(DownloadClient(json.win_url));
                        DownloadBoxPanel.CloseokButton();
                    },
                        o =>
                        {
                          
                            // The opt-out is saved only on cancel, so on the next launch
                            // HotfixStart goes directly to CheckResourceVersion.
                            if(notShowLab.GetComponentInChildren<UISprite>().spriteName == "GameSwitch2")
                            {
                                PlayerPrefs.SetInt("DontUpdateVersion", 0);
                                PlayerPrefs.Save();
                            }
                            CheckResourceVersion();
                        });
                }
                else
                {
                    CheckResourceVersion();
                }
            }
            else
            {
                HotfixFinish();
            }
        }

        // 资源版本检查
        void CheckResourceVersion()
        {
            hotfixPanel.alpha = 1;
            hotfixLabel.text = T("Checking update");
            SingletonMono<HttpRequest>.instance.Get(resourceVersionUrl, CheckResourceVersionCallback);
        }

        // 资源版本检查回调
        void CheckResourceVersionCallback(string result)
        {
            ResourceVersionJson json = null;
            try
            {
                json = JsonUtility.FromJson<ResourceVersionJson>(result);
            }
            catch
            {
                Utils.WriteLog(result);
            }
            if (json != null)
            {
                // A missing or unreadable local file gives version 0, so any positive server
                // version, such as 105, triggers patching.
                long localVersion = GetResVersion(GetLocalResInfo());
                long serverVersion = GetResVersion(json);
                if (localVersion < serverVersion)              // 增量包版本若比当前版本高 则进行更新
                {
                    // The raw response text is passed along so exactly that text can be stored as
                    // the new local resource info.
                    StartCoroutine(DownloadPatchs(json, result));
                }
                else
                {
                    HotfixFinish();
                }
            }
            else
            {
                HotfixFinish();
            }
        }

        // 下载补丁
        IEnumerator DownloadPatchs(ResourceVersionJson json, string result)
        {
            hotfixLabel.text = T("Updating");
            // Obsolete files are deleted before any download, and only when they resolve inside
            // StreamingAssets.
            if (json.drops != null)
            {
                foreach (var patch in json.drops)       // 删除已经废弃的补丁
                {
                    string filePath = Application.streamingAssetsPath + patch.path;
                    if (IsInsideStreamingAssets(filePath) && File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            progressBar.gameObject.SetActive(true);
            progressBar.value = 0;
            float total = json.patchs.Length;
            float current = 1;
            Dictionary<string, byte[]> fileList = new Dictionary<string, byte[]>();
            string errFile = "";
            bool success = true;
            int ContentLengthsIndex = 0;
            int CoroutineCount = 0; ;
            int CoroutinePool = 0;
            long totalpatchsLength = 0;
            long DypatchsLength = 0;
            //计算补丁总大小
            foreach (var patch in json.patchs)
            {             
                yield return new WaitForEndOfFrame();
                string filePath = Application.streamingAssetsPath + patch.path;
                string md5 = "";
                if (File.Exists(filePath))
                {
                    byte[] data = File.ReadAllBytes(filePath);
                    md5 = Utils.GetMD5HashFromByte(data);
                }
                if (md5 != patch.md5)
                {     
                    long ContentLength = SingletonMono<HttpRequest>.instance.GetContentLength(patch.url);
                    ContentLengths.Add(ContentLength);
                    totalpatchsLength += ContentLength;
                }
            }
            
            ContentLengthsIndex = 0;
            CoroutineCount=0;
            CoroutinePool = 0;
            // Allows one download in flight at a time. The scheduling loop compares CoroutinePool
            // against this value.
            int threadMaxNum = 1;

            // A local coroutine that captures success, fileList, errFile, the counters and
            // DypatchsLength by closure, so its changes are seen by the outer coroutine.
            IEnumerator DownloadPatch(Launch.ResourceVersionJson.Patch patch)
            {

                // CoroutineCount tracks running downloads for the final wait loop. CoroutinePool
                // tracks occupied slots for scheduling.
                CoroutineCount++;
                // Takes the next precomputed length. This relies on downloads starting in the same
                // order in which the lengths were collected.
                long ContentLength=ContentLengths[ContentLengthsIndex];
                ContentLengthsIndex++;
                
                byte[] data = null;
                long lastReceivedDataLength = 0;
                long nowReceivedDataLength = 0;
                using (UnityWebRequest request = UnityWebRequest.Get(patch.url))
                {
                    request.timeout = 300;//设置超时
                    request.SendWebRequest();
                    // 轮询下载进度 并累加到总进度
                    while (true)
                    {
                        yield return null;
                        // Received bytes are estimated as length times progress: a 2,000,000-byte
                        // patch at 0.25 gives 500,000. Only the change since the previous frame is
                        // added, so DypatchsLength accumulates across patches and the bar shows
                        // the overall fraction.
                        nowReceivedDataLength = (long)(ContentLength * (double)request.downloadProgress);
                        DypatchsLength += nowReceivedDataLength- lastReceivedDataLength;
                        lastReceivedDataLength = nowReceivedDataLength;
                        float progress = (float)(DypatchsLength * 1.0 / totalpatchsLength);
                        
                        progressBar.value = progress;
                        // A failure clears the shared success flag. That stops scheduling further
                        // patches and makes any other running download quit.
                        if (request.isHttpError || request.isNetworkError)         // 下载出错
                        {
                            success = false;
                            CoroutineCount--;
                            break;
                        }
                        else if (request.isDone)                                    // 下载成功
                        {
                            // Verified bytes are kept in memory, keyed by patch path. Nothing is
                            // written until every download has ended, so a failed update leaves
                            // patched files untouched; only drops have already been deleted.
                            data = request.downloadHandler.data;
                            if (data != null)
                            {
                                if (Utils.GetMD5HashFromByte(data) == patch.md5)
                                {
                                    fileList[patch.path] = data;
                                }
                                else
                                {
                                    success = false;
                                    errFile = Path.GetFileName(patch.url);
                                }
                            }
                            else
                            {
                                success = false;
                                errFile = Path.GetFileName(patch.url);
                            }
                            CoroutineCount--;
                            CoroutinePool--;
                            break;
                        }
                        else
                        {
                            // Abandons this download once another one has failed.
                            if (!success)
                            {
                                CoroutineCount--;
                                break;
                            }
                        }
                    }
                }
                
            }

            // Second pass repeats the same MD5 test in order. It waits frame by frame for a free
            // slot, and after a failure the while condition skips the remaining patches.
            foreach (var patch in json.patchs)
            {
                yield return new WaitForEndOfFrame();
                current++;
                string filePath = Application.streamingAssetsPath + patch.path;
                string md5 = "";
                if (File.Exists(filePath))
                {
                    byte[] data = File.ReadAllBytes(filePath);
                    md5 = Utils.GetMD5HashFromByte(data);
                }
                if (md5 != patch.md5)
                {
                    while (success)
                    {
                        if (CoroutinePool < threadMaxNum)
                        {
                            StartCoroutine(DownloadPatch(patch));
                            CoroutinePool++;
                            break;
                        }
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            // Waits until every started download has decremented CoroutineCount back to zero.
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (CoroutineCount != 0);
            

            if (success)
            {
                #region 写入补丁 和 本地资源信息

                // Targets that resolve outside StreamingAssets are skipped. Any exception while
                // writing is caught, and HotfixFinish still runs afterwards.
                try
                {
                    foreach (var item in fileList)
                    {
                        string targetPath = Application.streamingAssetsPath + item.Key;
                        if (!IsInsideStreamingAssets(targetPath))
                        {
                            continue;
                        }
                        File.WriteAllBytes(targetPath, item.Value);
                    }
                    // 写入本地资源信息
                    File.WriteAllBytes(localResInfo, EncryptAndDecode.SetEncryptorBytes(Encoding.UTF8.GetBytes(result), "RESOURCE_INFO_KEY_PLACEHOLDER".ToCharArray()));
                }
                catch
                {

                }
                #endregion
                HotfixFinish();
            }
            else
            {
                // errFile is the URL file name of the last patch whose data was missing or failed
                // the MD5 check. It stays empty for network errors, and HotfixFinish runs only
                // when the box's OK is pressed.
                string message = T("Update failed") + "\n" + errFile;
                MessageBoxShow(T("Message"), message, o => { HotfixFinish(); });
            }
        }

        // 下载进度信息
        void DyProgressMsg(UILabel DownLoadLabel, long totalpatchsLength, long patchLength, long DypatchsLength)
        {
            string unit = "";
            long downloadedLength = DypatchsLength + patchLength;
            string totalText;
            string downloadedText;
            if (totalpatchsLength > 1048576)
            {
                unit = "MB";
                totalText = (totalpatchsLength / 1048576).ToString() + unit;
            }
            else if (totalpatchsLength > 1024)
            {
                unit = "KB";
                totalText = (totalpatchsLength / 1024).ToString() + unit;
            }
            else
            {
                unit = "B";
                if (totalpatchsLength != 0)
                {
                    totalText = totalpatchsLength.ToString() + unit;
                }
                else
                {
                    totalText = "0" + unit;
                }
            }
            if (downloadedLength > 1048576)
            {
                unit = "MB";
                downloadedText = (downloadedLength / 1048576).ToString() + unit;
            }
            else if (downloadedLength > 1024)
            {
                unit = "KB";
                downloadedText = (downloadedLength / 1024).ToString() + unit;
            }
            else
            {
                unit = "B";
                downloadedText = downloadedLength.ToString() + unit;
            }
        }

        // 进度条滚动
        void ProgressBarRoll(float result)
        {
               
            progressBar.value = result;
        }

        void ShowPatchLength(long result)
        {
            patchLength = result;
        }



        // 客户端下载
        IEnumerator DownloadClient(string url)
        {
            // Saves the installer under StreamingAssets with the file name from the URL, launches
            // it with the /silent argument and quits. On failure it shows the message for two
            // seconds and goes to HotfixFinish, not to the resource check.
            DownLoadLabel.text = T("Downloading...");
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                bool Ok = false;
                // Started before sending, so the progress coroutine polls the same request object
                // while the download runs.
                StartCoroutine(ClientDownloadProgress(request));         // 进度条
                // Yielding the send operation resumes this coroutine only after the request
                // completes or fails.
                yield return request.SendWebRequest();
                if (request.isDone && !request.isHttpError && !request.isNetworkError)
                {
                    byte[] data = request.downloadHandler.data;
                    string filePathName = Application.streamingAssetsPath + "/" + Path.GetFileName(url);//获取文件路径+文件名
                    File.WriteAllBytes(filePathName, data);
                    DownLoadLabel.text = T("Update succeeded");
                    MessageBoxShow(T("Message"), T("Update succeeded"));
                    if (File.Exists(filePathName))
                    {
                        Ok = true;
                        using (Process proc = new Process())//创建一个进程实例
                        {
                            proc.StartInfo.FileName = filePathName;//启动的程序文件名
                            proc.StartInfo.Arguments = "/silent";
                            proc.Start();//启动程序
                        }
                        Application.Quit();
                    }
                    
                }
                if (!Ok)
                {
                    DownLoadLabel.text = T("Update failed");
                    yield return new WaitForSeconds(2);
                    HotfixFinish();
                }
            }
            
        }

        IEnumerator ClientDownloadProgress(UnityWebRequest request)
        {
            // Turns DownloadBoxPanel into a progress view with an empty message and no cancel
            // button. Any exception while polling ends the loop, and the bar is hidden again.
            DownloadBoxprogressBar.alpha = 1;
            DownLoadLabel.alpha = 1;
            DownloadBoxShow(T("Message"), "");
            DownloadBoxPanel.HidecancelButton();
            while (true)
            {
                try
                {
                    if (request.isDone || request.isHttpError || request.isNetworkError) break;
                    if (request != null)
                    {
                        DownloadBoxprogressBar.value = request.downloadProgress;
                    }
                }
                catch
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            DownloadBoxprogressBar.alpha = 0;
        }

        public void LoadingCancel()
        {
        }

        //信息框
        public void MessageBoxShow(string title, string message, UIEventListener.VoidDelegate okAction = null)
        {
            // The panel is shown through its alpha. okAction is replaced only when non-null, so a
            // call without one keeps whatever action was set earlier.
            messageBoxPanel.GetComponent<UIPanel>().alpha = 1;
            messageBoxPanel.title = title;
            messageBoxPanel.message = message;
            if (okAction != null)
            {
                messageBoxPanel.okAction = okAction;
            }
        }

        //确认框
        public void ConfirmBoxShow(string title, string message, UIEventListener.VoidDelegate okAction = null, UIEventListener.VoidDelegate cancelAction = null)
        {
            // Same rule as MessageBoxShow: a null okAction or cancelAction leaves the previously
            // assigned handler in place.
            confirmBoxPanel.GetComponent<UIPanel>().alpha = 1;
            confirmBoxPanel.title = title;
            confirmBoxPanel.message = message;
            if (okAction != null)
            {
                confirmBoxPanel.okAction = okAction;
            }
            if (cancelAction != null)
            {
                confirmBoxPanel.cancelAction = cancelAction;
            }
        }

        //下载确认框
        public void DownloadBoxShow(string title, string message, UIEventListener.VoidDelegate okAction = null, UIEventListener.VoidDelegate cancelAction = null)
        {
            // Same rule as MessageBoxShow: a null okAction or cancelAction leaves the previously
            // assigned handler in place. CheckResourceVersion and ClientDownloadProgress rely on
            // this when reusing the box.
            DownloadBoxPanel.GetComponent<UIPanel>().alpha = 1;
            DownloadBoxPanel.title = title;
            DownloadBoxPanel.message = message;
            if (okAction != null)
            {
                DownloadBoxPanel.okAction = okAction;
            }
            if (cancelAction != null)
            {
                DownloadBoxPanel.cancelAction = cancelAction;
            }
        }

        private static bool IsInsideStreamingAssets(string filePath)
        {
            // Both paths are made absolute, which collapses any .. segments. The result must start
            // with the root plus a separator, so the root itself does not match. With root
            // /data/StreamingAssets/, the path /data/StreamingAssets/../x resolves to /data/x and
            // is rejected. The ordinal comparison is case-sensitive.
            string root = Path.GetFullPath(Application.streamingAssetsPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(filePath);
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        long GetResVersion(ResourceVersionJson json)
        {
            if (json != null)
            {
                long version = 0;
                // TryParse sets version to 0 when the text is not a whole number, so a malformed
                // version behaves like no version.
                long.TryParse(json.version, out version);
                return version;
            }
            else
            {
                return 0;
            }
        }

        public static ResourceVersionJson GetLocalResInfo()
        {
            try
            {
                // Reads the same file as localResInfo, decrypts it with the fixed key used when
                // writing, and parses the JSON. A missing file or any other failure returns null,
                // which GetResVersion turns into 0.
                byte[] resulData = File.ReadAllBytes(Application.streamingAssetsPath + "/ab");

                byte[] DeEncryptorData = EncryptAndDecode.GetDecryptionBytes(resulData, "RESOURCE_INFO_KEY_PLACEHOLDER");
                return JsonUtility.FromJson<ResourceVersionJson>(Encoding.UTF8.GetString(DeEncryptorData));
            }
            catch
            {
            }
          
            return null;
        }
    }
}
