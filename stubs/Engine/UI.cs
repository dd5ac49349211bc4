// Stand-in for Unity's UI (UnityEngine.UI, EventSystems, Events), SceneManagement, TextMesh Pro
// (TMPro) and the community UI Extensions' VerticalScrollSnap. UI components hold their values;
// nothing is drawn. Scenes load through the builders the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                // As Unity's, a call whose target is a destroyed object is skipped.
                if (call.Target is Object target && target == null) continue;
                try { call(); }
                catch (Exception e) { Runtime.Report(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Runtime.activeScene };
        /// <summary>Loads at the end of this frame: the scene's other objects go, the host's builder runs.</summary>
        public static void LoadScene(string sceneName) => Runtime.LoadLater(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Runtime.LoadLater(sceneName, op);
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>A paged scroll view: it holds its pages (its children) and the page it shows.</summary>
    public class VerticalScrollSnap : UIBehaviour
    {
        public int CurrentPage { get; private set; }
        public void StartScroll(int page) => StartScroll(page, false);
        public void StartScroll(int page, bool instant) => CurrentPage = page;
        public void RemoveAllChildren(out GameObject[] childrenRemoved)
        {
            childrenRemoved = transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
            foreach (GameObject child in childrenRemoved) child.transform.SetParent(null);
            CurrentPage = 0;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = "";
        public void SetText(string value) => text = value;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text { get; set; } = "";
    }
}
