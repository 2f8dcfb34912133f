/// <summary>
/// Request and response shapes for a face comparison call: two images go out, and the reply carries
/// a Score, model version, request id and an Error with code and message.
/// </summary>
public class CompareRequestBodyJsonData
{
	public string ImageA;
	public string ImageB;
}

[System.Serializable]
public class CompareFaceResultJsonData
{
	public CompareFaceResponseData Response;
}
[System.Serializable]
public class CompareFaceResponseData
{
    public float Score;
    public string FaceModelVersion;
    public string RequestId;
    public CompareFaceResponseError Error;
}
[System.Serializable]
public class CompareFaceResponseError
{
    public string Code;
    public string Message;
}
