/*
 * Holds cached animation data for an animated image: its object key frames, total duration and the
 * repeat count taken from the image metadata.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace WpfAnimatedGif
{
    internal class AnimationCacheEntry
    {
        public AnimationCacheEntry(ObjectKeyFrameCollection keyFrames, Duration duration, int repeatCountFromMetadata)
        {
            KeyFrames = keyFrames;
            Duration = duration;
            RepeatCountFromMetadata = repeatCountFromMetadata;
        }

        public ObjectKeyFrameCollection KeyFrames { get; }

        public Duration Duration { get; }

        public int RepeatCountFromMetadata { get; }
    }
}
