/*
 * Lets inspector checkboxes add or remove the audio manager and an analytics prefab, in the editor
 * as well as at runtime because of ExecuteInEditMode. Each Update compares every audio and
 * analytics checkbox with a private copy taken in Start, acts only on a change, then updates the
 * copy. It also adds an EventManager whenever one is missing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ComponentManager : MonoBehaviour {
    public enum ManagerType { empty, audio, ads }
    public bool UseAudio;
    private bool _useaudio;
    public bool UseAds;
    private bool _useads;
    public bool UseAnalytics;
    private bool _useanalytics;

    void Start() {
        // Keeps this object and the components it adds across scene loads.
        DontDestroyOnLoad(gameObject);

        // Copying here means flags already set at Start add nothing; only later toggles act.
        _useaudio = UseAudio;
        _useads = UseAds;
        _useanalytics = UseAnalytics;
    }

    void Update() {
        checkForComponents();
    }

    #region Add/Remove Method

    private void checkForComponents() {
        // hasEvents is false only in the frame where EventManager had to be added, and that makes
        // AddMissingComponent send AddEvents.
        bool hasEvents = true;
        if (gameObject.GetComponent<EventManager>() == null) {
            gameObject.AddComponent<EventManager>();
            hasEvents = false;
        }

        //***Updating Components on/off in Inspector***
        //Checking for component changes audio
        if (UseAudio && !_useaudio) {
            if (gameObject.GetComponent<AudioManager>() == null) {
                AddMissingComponent<AudioManager>(hasEvents, ManagerType.audio);
            }

            _useaudio = UseAudio;
        }
        else if (!UseAudio && _useaudio) {
            if (gameObject.GetComponent<AudioManager>() != null) {
                RemoveComponent(ManagerType.audio);
            }

            _useaudio = UseAudio;
        }

        //*Analytics
        if (UseAnalytics && !_useanalytics) {
            // Each off-to-on toggle instantiates another copy of the Prefabs/GAv3 resource under
            // this object.
            GameObject ga = Instantiate(Resources.Load("Prefabs/GAv3")) as GameObject;
            ga.name = "GAv3";
            ga.transform.position = Vector3.zero;
            ga.transform.parent = this.transform;

            _useanalytics = UseAnalytics;
        }
        else if (!UseAnalytics && _useanalytics) {
            // FindGameObjectsWithTag throws UnityException when the Analytics tag is undefined;
            // that exception is swallowed and the flag still updates.
            try {
                GameObject[] analyticsObjects = GameObject.FindGameObjectsWithTag("Analytics");
                foreach (GameObject o in analyticsObjects) {
                    Destroy(o);
                }
            }
            catch (UnityException) { }
            _useanalytics = UseAnalytics;
        }
    }

    //Component Manager Methods
    //Adds new component
    public void AddMissingComponent<T>(bool hasEvents, ManagerType mt) where T : Component {
        // AddEvents goes by SendMessage to every component on this object, and each receiver
        // compares the type itself.
        gameObject.AddComponent<T>();

        if (!hasEvents)
            SendMessage("AddEvents", mt, SendMessageOptions.DontRequireReceiver);
    }

    //Destroys Components
    public void RemoveComponent(ManagerType mt) {
        // Every component here with a RemoveThis method receives the type; AudioManager removes
        // itself only for audio.
        SendMessage("RemoveThis", mt, SendMessageOptions.DontRequireReceiver);
    }
    #endregion
}
