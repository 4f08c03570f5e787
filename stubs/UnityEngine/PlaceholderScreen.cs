// Placeholder until the screen elements are written.
namespace UnityEngine {
public class GUI { internal static void BeginFrame(){} internal static void BeginScript(){} internal static void EndFrame(){} }
public class GUILayout {} public class GUIUtility {} public class GUIStyle {} public class GUIContent {}
public class GUIText : Behaviour {} public class GUITexture : Behaviour {}
public class Texture : Object {} public class Texture2D : Texture {} public class Material : Object {} public class Font : Object {}
public class WWW : YieldInstruction {}
public enum TextAnchor { UpperLeft } public enum FocusType { Passive }
}
namespace UnityEngine.UI { public class Text : Behaviour {} public class Image : Behaviour {} public class ContentSizeFitter : Behaviour {} }
namespace UnityEngine.SceneManagement { public class SceneManager {} }
