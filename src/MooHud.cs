/*
 * Gives static access to the HUD's top text and instrument quads, showing or hiding them together
 * and leaving the controls to ControlHandler. Start stores the instance in self, which every
 * static method except hideEverything reads without a null check, so those need Start to have run.
 */
using UnityEngine;


public class MooHud : MonoBehaviour {

    public static MooHud self;


    public MooSubText topText;
    public GameObject radar_quad;
    public GameObject velo_quad;
    public GameObject altimeter_quad;


    // Use this for initialization
    void Start()
    {
        self = this;
    }

    /// <summary>
    /// Last text sent to topText; setText skips the write when the text is unchanged, and
    /// hideEverything resets it so the next setText always writes.
    /// </summary>
    static string lastTopText = string.Empty;

    public static void setText(string inString)
    {
        if (lastTopText != inString)
        {
            self.topText.text = inString;
            lastTopText = inString;
        }
    }

    public static void showGameStuff()
    {
        show(self.topText);

        // Detaching the radar quad moves it to the scene root, so its active state no longer
        // follows its former parent.
        self.radar_quad.transform.parent = null;
        show(self.radar_quad);
        show(self.velo_quad);
        show(self.altimeter_quad);

        ControlHandler.showControls();
        ControlHandler.update_switches();
    }

    public static void hideEverything()
    {
        if (self != null)
        {
            self.topText.text = string.Empty;
            lastTopText = string.Empty;
            ControlHandler.hideControls();
            Instructor.hideAll(false);
            hide(self.topText);
            MeshRadar.clearTargets();

            hide(self.radar_quad);
            hide(self.velo_quad);
            hide(self.altimeter_quad);
        }
    }



    public static void hideIngamePanel()
    {
        Debug.Log("not implemented");
    }

    public static void showIngamePanel()
    {
        Debug.Log("not implemented");
    }

    /// <summary>
    /// The Component overload alone would cover Transform and MonoBehaviour too; overload
    /// resolution picks the most specific one, and all four switch the whole game object.
    /// </summary>
    public static void hide(GameObject o)
    {
        o.SetActive(false);
    }
    public static void hide(Transform t)
    {
        t.gameObject.SetActive(false);
    }
    public static void hide(Component c)
    {
        c.gameObject.SetActive(false);
    }
    public static void hide(MonoBehaviour m)
    {
        m.gameObject.SetActive(false);
    }

    public static void show(GameObject o)
    {
        o.SetActive(true);
    }
    public static void show(Transform t)
    {
        t.gameObject.SetActive(true);
    }
    public static void show(Component c)
    {
        c.gameObject.SetActive(true);
    }
    public static void show(MonoBehaviour m)
    {
        m.gameObject.SetActive(true);
    }

}
