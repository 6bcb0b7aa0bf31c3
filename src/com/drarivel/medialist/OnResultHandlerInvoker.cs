/*
 * Media kinds start at 1 (Video, Audio, Image), so 0 names none. The delegates give callback
 * shapes: item lists come with an opaque context and an error code, binary data with its item or a
 * call id, and JSON with a call id.
 */
namespace com.drarivel.medialist
{
    public enum MediaType
    {
        Video = 1,
        Audio,
        Image
    }
    public delegate void OnAudioBinaryResult(AudioItem item, int err, byte[] data);

    public delegate void OnAudioItemsResult(object opaque, int err, AudioItem[] items);

    public delegate void OnBinaryResult(int callid, int err, byte[] data);

    public delegate void OnImageBinaryResult(ImageItem item, int err, byte[] data);

    public delegate void OnImageItemsResult(object opaque, int err, ImageItem[] items);

    public delegate void OnJsonResult(int callid, string data);

    public delegate void OnVideoBinaryResult(VideoItem item, int err, byte[] data);

    public delegate void OnVideoItemsResult(object opaque, int err, VideoItem[] items);
}
