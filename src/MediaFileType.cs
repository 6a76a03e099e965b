/*
 * Names video file kinds, with Unknown as the catch-all value.
 */
namespace PocketPodcasts
{
    enum MediaFileType
    {
        Avi,
        Wmv,
        Divx,
        MpegVideo,
        Mpeg4Video,
        Unknown
    }
}
