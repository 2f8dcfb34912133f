/*
 * Defines serializable save-data shapes for brick layouts and maps, plus helpers that show the
 * Windows common open and save file dialogs through LocalDialog. BrickSave and SaveJson describe a
 * robot's bricks, while FieldObjectSave, GroundPics and MapBuildSaveData nest inside MapSaveJson
 * to form a map save. Their static CreateForLua methods just forward to the constructors. Open and
 * the callback form of Save pass the chosen path to a coroutine started on the given
 * MonoBehaviour. Load and the other Save return the path directly, or an empty string when the
 * dialog returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class FileControl : MonoBehaviour {

    [Serializable]
    public class BrickSave {
        public string name;
        public int port;
        public float[] position;
        public float[] eulerAngles;
        public Vector3 offset;
        public bool inverse;
        /// <summary>
        /// The arrays are reference types, so the save keeps the caller's arrays; later changes to
        /// them show up in the save.
        /// </summary>
        public BrickSave(string name,float[] position,float[] eulerAngles,Vector3 offset,int port,bool inverse) {
            this.name = name;
            this.position = position;
            this.eulerAngles = eulerAngles;
            this.offset = offset;
            this.port = port;
            this.inverse = inverse;
        }
    }

    [Serializable]
    public class FieldObjectSave {
        public string name;
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 scale;
        public Vector3 offset;
        public bool inverse;
        public FieldObjectSave(string name, Vector3 position, Vector3 eulerAngles,Vector3 scale, Vector3 offset, bool inverse) {
            this.name = name;
            this.position = position;
            this.eulerAngles = eulerAngles;
            this.scale = scale;
            this.offset = offset;
            this.inverse = inverse;
        }

        public static FieldObjectSave CreateForLua(string name, Vector3 position, Vector3 eulerAngles, Vector3 scale, Vector3 offset, bool inverse) {
            return new FieldObjectSave(name, position, eulerAngles, scale, offset, inverse);
        }
    }

    [Serializable]
    public class GroundPics {
        public string Ground_ground;
        public string Ground_offTrack;
        public string Ground_underGround;

        public GroundPics(string Ground_ground,string Ground_offTrack,string Ground_underGround) {
            this.Ground_ground = Ground_ground;
            this.Ground_offTrack = Ground_offTrack;
            this.Ground_underGround = Ground_underGround;
        }

        public static GroundPics CreateForLua(string Ground_ground, string Ground_offTrack, string Ground_underGround) {
            return new GroundPics(Ground_ground, Ground_offTrack, Ground_underGround);
        }
    }

    [Serializable]
    public class ChildData {
        public int id;
        public int cubeId;   
        public ChildData(int id, int cubeId) {
            this.id = id;
            this.cubeId = cubeId;
        }
    }

    [Serializable]
    public class SaveJson {
        public Note note;
        public BrickSave[] bricks;
        /// <summary>
        /// The serialized member is named bricks, whatever the constructor parameter is called.
        /// </summary>
        public SaveJson(Note note,BrickSave[] brickSave) {
            this.note = note;
            this.bricks = brickSave;
        }
    }

    [Serializable]
    public class MapBuildSaveData {
        public int Version;
        public Vector3 mapScale;
        public GroundPics pics;
        public List<FieldObjectSave> fieldobjsave;

        /// <summary>
        /// The list is stored by reference, so objects added to it after construction are saved
        /// too.
        /// </summary>
        public MapBuildSaveData(int version,Vector3 mapscale,GroundPics pics,List<FieldObjectSave> fieldObjSave) {
            Version = version;
            mapScale = mapscale;
            this.pics = pics;
            fieldobjsave = fieldObjSave;
        }

        public static MapBuildSaveData CreateForLua(int version, Vector3 mapscale, GroundPics pics, List<FieldObjectSave> fieldObjSave) {
            return new MapBuildSaveData(version, mapscale, pics, fieldObjSave);
        }
    }

    [Serializable]
    public class MapSaveJson {
        public int type;
        public MapBuildSaveData data;
        public MapSaveJson(int type,MapBuildSaveData mbData) {
            this.type = type;
            this.data = mbData;
        }

        public static MapSaveJson CreateForLua(int type, MapBuildSaveData mbData) {
            return new MapSaveJson(type, mbData);
        }
    }

    /// <summary>
    /// Callback form: func is only invoked, as a coroutine on monoObj, when the dialog returns
    /// true; cancelling does nothing.
    /// </summary>
    public static void Open(string filter,string title,Func<string,IEnumerator> func,MonoBehaviour monoObj) {
        OpenFileName ofn = new OpenFileName();
        // The native call reads the struct size from this field, measured with Marshal.SizeOf from
        // the sequential layout.
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = filter;
        // A string of 1024 NUL characters serves as the output buffer; maxFile tells the dialog
        // how many characters it may write, and the chosen path comes back in file.
        ofn.file = new string(new char[1024]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.title = title;
        // Open adds 0x00001000 on top of the three flags that both Save helpers use.
        ofn.flags = 0x00001000 | 0x00000800 | 0x00080000 | 0x00000008;
        if (LocalDialog.GetOpenFileName(ofn)) {
            monoObj.StartCoroutine(func(ofn.file));
        }
    }

    public static void Save(string filter,string title,string fileTitle,Func<string,IEnumerator> func,MonoBehaviour monoObj) {
        OpenFileName ofn = new OpenFileName();
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = filter;
        // This buffer is 256 characters, a quarter of the other helpers', which limits the path
        // length the dialog can write.
        ofn.file = new string(new char[256]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.title = title;
        // The fileTitle argument goes into defExt, so it supplies the default extension rather
        // than a title.
        ofn.defExt = fileTitle;
        ofn.flags = 0x00000800 | 0x00080000 | 0x00000008;
        if (LocalDialog.GetSaveFileName(ofn)) {
            monoObj.StartCoroutine(func(ofn.file));
        }
    }

    /// <summary>
    /// Blocking form: returns the selected path, or an empty string when the dialog returns false,
    /// so callers must check for that before using the result.
    /// </summary>
    public static string Load(string filter, string title, string fileTitle) {
        OpenFileName ofn = new OpenFileName();
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = filter;
        Debug.Log(filter);
        ofn.file = new string(new char[1024]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.title = title;
        ofn.defExt = fileTitle;
        // Only Load adds 0x00000200 to the flag set.
        ofn.flags = 0x00001000 | 0x00000800 | 0x00000200 | 0x00080000 | 0x00000008;
        if (LocalDialog.GetOpenFileName(ofn)) {
            return ofn.file;
        }
        return "";
    }

    /// <summary>
    /// Overload of Save that returns the path instead of starting a coroutine, with the same
    /// 1024-character buffer as Load.
    /// </summary>
    public static string Save(string filter, string title, string fileTitle) {
        OpenFileName ofn = new OpenFileName();
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = filter;
        Debug.Log(filter);
        ofn.file = new string(new char[1024]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.title = title;
        ofn.defExt = fileTitle;
        ofn.flags = 0x00000800 | 0x00080000 | 0x00000008;
        if (LocalDialog.GetSaveFileName(ofn)) {
            return ofn.file;
        }
        return "";
    }
}
