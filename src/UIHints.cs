using UnityEngine;

public class UIHints : MonoBehaviour
{
    public GameObject hintsClassic;
    public GameObject hintsSpeed;
    public GameObject hintsCooperation;
    public GameObject hintsVersus;

    // Use this for initialization
    void Start ()
    {
        // Shows the hint panel for the mode played last; any other value shows none.
        switch (GameInfo.Instance.lastPlayedMode)
        {
            case GC.MODE_CLASSIC:
                hintsClassic.SetActive(true);
                break;
            case GC.MODE_SPEED:
                hintsSpeed.SetActive(true);
                break;
            case GC.MODE_COOPERATION:
                hintsCooperation.SetActive(true);
                break;
            case GC.MODE_VERSUS:
                hintsVersus.SetActive(true);
                break;
            default:
                break;
        }
    }
	
}
