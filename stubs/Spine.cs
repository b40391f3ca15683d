// Stand-in for the Spine runtime (Spine, Spine.Unity): the zombie's skeleton keeps its skin, its
// animation and its speed; nothing is drawn.
namespace Spine
{
    public class Skeleton
    {
        public string skin;
        public void SetSkin(string skinName) { skin = skinName; }
        /// <summary>A renderer's part: there are no slots to reset here.</summary>
        public void SetSlotsToSetupPose() { }
    }

    public class AnimationState
    {
        public string animation;
        public bool loop;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            animation = animationName;
            this.loop = loop;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Skeleton skeleton;
        public AnimationState state;
        public float timeScale = 1;

        void Awake()
        {
            skeleton = new Skeleton();
            state = new AnimationState();
        }
    }
}
