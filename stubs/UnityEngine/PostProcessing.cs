// Stand-in for Unity's Post Processing Stack v2: quick global volumes holding a profile of effect
// settings (depth of field only), with the parameters' values and override states. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum KernelSize { Small, Medium, Large, VeryLarge }

    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;

        public ParameterOverride() { }

        public ParameterOverride(T value) { this.value = value; }

        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }
    }

    public sealed class FloatParameter : ParameterOverride<float>
    {
        public FloatParameter(float value) : base(value) { }
    }

    public sealed class BoolParameter : ParameterOverride<bool>
    {
        public BoolParameter(bool value) : base(value) { }
    }

    public sealed class KernelSizeParameter : ParameterOverride<KernelSize>
    {
        public KernelSizeParameter(KernelSize value) : base(value) { }
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter(false);
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter(10f);
        public FloatParameter aperture = new FloatParameter(5.6f);
        public FloatParameter focalLength = new FloatParameter(50f);
        public KernelSizeParameter kernelSize = new KernelSizeParameter(KernelSize.Medium);
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>
        /// Any setting whose type derives from T matches here, while the package's TryGetSettings
        /// matches only settings of exactly type T.
        /// </summary>
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var s in settings)
            {
                if (s is T t)
                {
                    outSetting = t;
                    return true;
                }
            }
            outSetting = null;
            return false;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
        public bool isGlobal;
        public float priority;
        public float weight = 1f;
    }

    public sealed class PostProcessManager
    {
        static PostProcessManager s_Instance;

        public static PostProcessManager instance { get { return s_Instance ?? (s_Instance = new PostProcessManager()); } }

        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            var go = new GameObject("Quick Volume") { layer = layer };
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.name = "Quick Volume Profile";
            profile.settings.AddRange(settings);
            var volume = go.AddComponent<PostProcessVolume>();
            volume.priority = priority;
            volume.isGlobal = true;
            volume.profile = profile;
            return volume;
        }
    }

    public static class RuntimeUtilities
    {
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject = false)
        {
            if (volume == null) return;
            if (destroyProfile) Object.Destroy(volume.profile);
            var go = volume.gameObject;
            Object.Destroy(volume);
            if (destroyGameObject) Object.Destroy(go);
        }
    }
}
