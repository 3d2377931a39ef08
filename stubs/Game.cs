// Stand-in for the game: the types the plugin names, and the game's own side of opening a note's
// window and pinning evidence to a case board. It is not the game and draws nothing.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Il2CppInterop.Runtime.InteropTypes;
using TMPro;
using UnityEngine;

public class InterfaceControls
{
    public enum EvidenceColours { Red, Blue, Yellow, Green, Purple, White, Black }
}

public class DDSControls : MonoBehaviour
{
    public static DDSControls Instance;
    public TMP_FontAsset clearModeFont;
}

public class SessionData : MonoBehaviour
{
    // A new game in desktop mode, with one active case board.
    public static void NewGame()
    {
        DDSControls.Instance = new DDSControls { clearModeFont = new TMP_FontAsset() };
        InterfaceController.Instance = new InterfaceController { desktopMode = true };
        CasePanelController.Instance = new CasePanelController { activeCases = { new Case() } };
        CityData.Instance = new CityData();
        new GameObject().AddComponent<SessionData>();
    }

    public void Update() { }
}

public class CityData : MonoBehaviour
{
    public static CityData Instance;
    public List<Company> companyDirectory = new();
    public List<NewAddress> controlRooms = new();
}

public class NewAddress : Il2CppObjectBase
{
    public string name;
    public Evidence evidenceEntry;
}

public class Company : Il2CppObjectBase
{
    public string name, password = "";
    public CompanyPreset preset;
    public NewAddress address;
}

public class CompanyPreset : Il2CppObjectBase
{
    public string name;
    public bool isIllegal;
}

public class Evidence : Il2CppObjectBase
{
    public string evID;
    public Dictionary<string, string> notes = new();
}

public class EvidenceStickyNote : Evidence { }

public class InterfaceController : MonoBehaviour
{
    public static InterfaceController Instance;
    public bool desktopMode;
    public List<InfoWindow> activeWindows = new();

    public InfoWindow SpawnWindow(Evidence evidence)
    {
        var window = new GameObject().AddComponent<InfoWindow>();
        if (evidence.TryCast<EvidenceStickyNote>() != null)
        {
            var note = new GameObject(window.gameObject).AddComponent<StickyNoteController>();
            note.input = note.gameObject.AddComponent<TMP_InputField>();
            note.input.textComponent = new GameObject(note.gameObject).AddComponent<TextMeshProUGUI>();
        }
        window.Setup(evidence);
        activeWindows.Add(window);
        return window;
    }
}

public class InfoWindow : MonoBehaviour
{
    // Never inlined into its caller, so a patch on it runs whoever calls it.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Setup(Evidence newEv)
    {
        GetComponentInChildren<StickyNoteController>(true)?.Setup(newEv);
    }
}

public class StickyNoteController : MonoBehaviour
{
    public TMP_InputField input;

    // Shows the note's text, and writes what is typed back into the note's evidence.
    public void Setup(Evidence evidence)
    {
        input.text = string.Join("\n", evidence.notes.Values);
        input.onValueChanged = text => evidence.notes["note"] = text;
    }
}

public class Case
{
    public List<CaseElement> caseElements = new();

    public class CaseElement
    {
        public string id;
        public Vector2 v;
        public InterfaceControls.EvidenceColours color;
    }
}

public class CasePanelController : MonoBehaviour
{
    public static CasePanelController Instance;
    public List<Case> activeCases = new();

    // New cards go down and to the right of the last one, in the game's usual purple.
    public PinnedItemController PinToCasePanel(Case c, Evidence evidence)
    {
        var n = c.caseElements.Count;
        var element = new Case.CaseElement { id = evidence.evID, v = new Vector2(40 * n, -40 * n), color = InterfaceControls.EvidenceColours.Purple };
        c.caseElements.Add(element);
        var pin = new GameObject().AddComponent<PinnedItemController>();
        new GameObject(pin.gameObject).AddComponent<TextMeshProUGUI>();
        pin.Setup(evidence);
        return pin;
    }
}

public class PinnedItemController : MonoBehaviour
{
    public Evidence evidence;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Setup(Evidence newEvidence) => evidence = newEvidence;
}
