/*
 * Runs the game flow as one persistent controller that reacts to scene loads. For the selection
 * scene it spawns both selectable characters with selection animators; for the gameplay scene it
 * finds the virtual cameras, picks the spawn point and fires the events that spawn the player and
 * start the opening dialog or car animation. A dialog runs as a chain of coroutines: DisplayDialog
 * prepares the camera, curtain and player, each sentence goes to the UI as an event, the UI calls
 * back into DialogCallback for the next sentence, and FinishDialog restores gameplay. Camera
 * switches arrive as events and change Cinemachine priorities or active flags. The work is mostly
 * done by firing events on EventBus, EventBusUI and EventBusCamera, while the fields dialog,
 * CameraIndex and chosenCharacterIndex carry state from one step to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Effects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using static UnityEngine.GridBrushBase;
using Image = UnityEngine.UIElements.Image;
using Input = UnityEngine.Input;
using Screen = UnityEngine.Screen;
using KeyCode = UnityEngine.KeyCode;

namespace BeatemUp
{
    /// <summary>
    /// Reached through the static Instance. The object survives scene loads, so its fields keep the
    /// selected character, the checkpoint and the dialog state from the selection scene into
    /// gameplay and across respawns.
    /// </summary>
    public class GameController : MonoBehaviour
    {

        [Header("Debug variables")]
        [SerializeField]
        public int chosenCharacterIndex = 1;
        /// <summary>
        /// Overwritten with the name of every scene that loads, in OnSceneLoaded.
        /// </summary>
        public string SceneName;

        [Header("DEBUG")]
        public Vector3 CameraComboDiffPosVector;
        /// <summary>
        /// Rotation from the combo camera to the main camera, main * inverse(combo), taken at
        /// gameplay load; ChangeComboCameraCoroutine inverts it to rebuild the combo rotation from
        /// the current main rotation.
        /// </summary>
        public Quaternion CameraComboDiffRotation;
        /// <summary>
        /// When true, loading any scene other than "GamePlay" immediately loads "GamePlay" instead.
        /// RespawnPlayer sets it and nothing here clears it.
        /// </summary>
        public bool lauchGameplayImmediately ;
        /// <summary>
        /// When true, gameplay load only hides the curtain and shows the health bar, skipping both
        /// the opening dialog and the car animation.
        /// </summary>
        public bool SkipDialog;
        public bool debug;
        /// <summary>
        /// Incremented and logged on each run of PlayEffectAndGoTOGame.
        /// </summary>
        int test;
        public bool CurtainShowed ;

        [Header("Animation Timelines")]
        public GameObject RemyCarAnimationTimeline;
        /// <summary>
        /// World position and Euler angles used when RunRemyCarAnimation instantiates the timeline
        /// prefab.
        /// </summary>
        public Vector3 SpawneRemyCarAnimationPosition ;
        public Vector3 SpawneRemyCarAnimationRotation ;

        [Header("Cameras")]
        public CinemachineVirtualCamera[] cameras;
        /// <summary>
        /// Index in cameras of the camera treated as current; ChangeCameraCoroutine demotes or
        /// deactivates this one and then overwrites it with the target index.
        /// </summary>
        public int CameraIndex = 1;
        /// <summary>
        /// Grows by one on every instant camera switch, so it holds the highest priority handed out
        /// so far rather than a fixed value.
        /// </summary>
        public int HightPriority = 20;
        public int LowPriority = 10;

        [Header("UIDialogCanvas")]
        public GameObject DialogCanvas;

        [Header("UIHealthbarCanvas")]
        public GameObject HealthbarCanvas;

        [Header("Curtain")]
        public GameObject Curtain;
        Image Image;

        [Header("sounds")]
        public bool PlaySound = true;
        public bool PlayMusic = true;
        public GameObject FxOn;
        public GameObject FxOff;
        public GameObject MusicOn;
        public GameObject MusicOff;
        public int randomDigitToStrongKnocKout = 2;
        public int randomPoolToStrongKnocKout = 5;

        [Header("Input")]

        [Header("Animation Controller")]
        public RuntimeAnimatorController selectionController;
        public RuntimeAnimatorController selectionController2;
        public RuntimeAnimatorController gameplayController;
        public Avatar selectionAvatar;
        /// <summary>
        /// Indexed by character, both in the selection scene and in the SpawnPlayerEvent for
        /// gameplay.
        /// </summary>
        public Avatar[] gameplayAvatars;

        /// <summary>
        /// After selection this holds the MainCharacters prefab for the chosen index, not a scene
        /// instance, unless SetPlayer replaces it; GetPlayerPosition and SetPlayerDialogID read it.
        /// </summary>
        public GameObject Player { get; private set; }
        /// <summary>
        /// Assigned from outside through SetPlayerController; dialog teleports, state changes,
        /// enemy facing and the end-level handler all read it.
        /// </summary>
        public GameObject PlayerController { get; private set; }

        [Header("Player prefab")]
        public GameObject[] MainCharacters;
        /// <summary>
        /// The two character instances created in the selection scene, in MainCharacters order. It
        /// stays null until that scene has loaded.
        /// </summary>
        List<GameObject> PossiblePlayersGameObject;
        public Sprite[] PlayerFace;
        public Sprite[] PlayerIcon;

        [Header("PlayersSpawnPoints")]
        public Transform[] PlayersSpawnPoints;

        [Header("Enemy prefabs")]
        public GameObject[] Enemies;

        [Header("Enemy KnockOut")]
        public BodyParts[] BodyPartsPlayerHitToKnockOut;
        public float kickHeight = 1.5f;
        public float randomHeight = 0.6f;
        public float kickDistance = 1.5f;
        public float randomDistance = 0.7f;
        public float kickDuration = 0.42f;
        public float randomDuration = 0.2f;
        public float currentTime;
        public Vector3 startPosition;
        private float verticalVelocity;
        private float gravity = -9.81f;

        [Header("Enemy Grave")]
        public GameObject[] EnemyGrave;

        [Header("Dialog")]
        public float TimeBetweenLetters = 0.1f;
        public float TimeBetweenEntersChar = 0.5f;
        public float TimeBetweenDialogPart = 1f;

        [Header("SelectionScreenArea")]
        public SelectionScreenAreaScript SelectionScreenArea;

        [Header("GamePlayUI")]
        public GamePlayUI gamePlayUI;
        /// <summary>
        /// The dialog currently running. DialogCallback and FinishDialog read this field rather
        /// than a parameter, so a DisplayDialog call made before the previous dialog finishes
        /// switches both of them to the new dialog.
        /// </summary>
        public Dialog dialog;
        /// <summary>
        /// Searched by Id with FirstOrDefault, so with duplicate ids only the first entry is ever
        /// used.
        /// </summary>
        public Dialog[] dialogs;
        /// <summary>
        /// Inspector test toggles: Update fires each one once and then clears it.
        /// </summary>
        public bool TestDialog ;
        public bool TestGameOverText ;
        public GameObject GameOverTextObject;
        public GameObject PressSpace ;

        /// <summary>
        /// Once a checkpoint event has set it, every later gameplay load moves the chosen spawn
        /// point's x to CheckpointPosition.x.
        /// </summary>
        public bool RichedCheckpoint ;
        [Header("Checkpoint")]
        public Vector3 CheckpointPosition = Vector3.zero;

        [Header("Test Shake camera")]
        public bool TestShakeCamera ;
        public float TimeToShake = 0.5f;
        public float ShakeIntensity = 1f;
        /// <summary>
        /// Holds the first instance created; any later copy destroys itself in Awake.
        /// </summary>
        public static GameController Instance { get; private set; }
        /// <summary>
        /// Invoked at the end of FinishDialog. Each DisplayDialog call replaces it, with null when
        /// no callback is passed.
        /// </summary>
        Action CallbackAfterDialog;
        private GameObject Sphere;
        private Vector2 LastInputMove = Vector2.zero;
        private void Awake()
        {
            // Handlers are registered only by the instance that becomes Instance, so reloading a
            // scene that contains another copy does not register scene or bus handlers twice.
            if (Instance == null)
            {
                Instance = this;
                // Without this the controller and all its state would be destroyed by the
                // SceneManager.LoadScene calls it makes itself.
                DontDestroyOnLoad(gameObject);
                SceneManager.sceneLoaded += OnSceneLoaded;
                SceneManager.sceneUnloaded += OnSceneUnloaded;
                // Rejestracja na eventy kamery
                EventBusCamera.Instance.Register<ChangeCameraEvent>(ChangeCamera);

                // Rejestracja na eventy UI
                EventBusUI.Instance.Register<UINewDialogEvent>(NewDialogRun);

                // Rejestracja na eventy gracza
                EventBus.Instance.Register<CheckpointEvent>(SetCheckPointPosition);
                EventBus.Instance.Register<SpawnUntypicalEnemyEvent>(onSpawnUntypicalEnemy);
                EventBus.Instance.Register<EndLevelEvent>(onEndLevel);
            }
            else
            {
                // A later copy, for example one placed in a scene being reloaded, removes itself
                // so the existing Instance stays the only controller.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Payloads that are not a CheckpointEvent are ignored. Only the position is stored;
        /// HandleGamePlayLoad applies it on the next gameplay load.
        /// </summary>
        private void SetCheckPointPosition(EventData data)
        {
            // Obsługa eventu, ustawienie pozycji checkpointa
            var eventData = data.data as CheckpointEvent;
            if (eventData != null)
            {
                RichedCheckpoint = true;
                CheckpointPosition = eventData.position;
                Debug.Log($"Checkpoint position set to {CheckpointPosition} at {Time.time}");
            }
        }

        /// <summary>
        /// Clears SpecialEffects whenever any scene unloads, so effects do not carry over into the
        /// next scene.
        /// </summary>
        private void OnSceneUnloaded(Scene arg0)
        {
            SpecialEffects.ClearEffect();
        }

        /// <summary>
        /// The checks run in order: "GamePlay" is handled first, so lauchGameplayImmediately cannot
        /// trigger another load of GamePlay. While the flag is true, the selection-scene branch is
        /// never reached.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
        {
            Debug.Log($"Scene loaded {scene.name}");
            SceneName = scene.name;
            if (scene.name == "GamePlay")
            {
                StartCoroutine(HandleGamePlayLoad());
            }
            else if (lauchGameplayImmediately)
            {
                SceneManager.LoadScene("GamePlay");
            }
            else if (scene.name == "PlayerSelectionScene")
            {
                StartCoroutine(HandleChooseCharacterLoad());
            }
        }

        /// <summary>
        /// Sets up the selection scene: it announces the menu, creates both characters, gives them
        /// selection animators, starts their idle animations out of step and then opens the
        /// curtain.
        /// </summary>
        IEnumerator HandleChooseCharacterLoad()
        {
            EventBus.Instance.Fire<SelectPlayerMenuEvent>(new EventData(new object()));


            // Spawn points are found by exact object name, so both objects must exist in the
            // loaded scene under these names.
            PlayersSpawnPoints=new Transform[2];
            PlayersSpawnPoints[0] = GameObject.Find("--- Spawn Point1 ---").transform;
            PlayersSpawnPoints[1] = GameObject.Find("--- Spawn Point2 ---").transform;

            // get SelectionScreenAreaScript game object
            if (SelectionScreenArea == null)
            {
                GameObject SelectionScreenAreaObject = GameObject.Find("SelectionScreenArea");
                if (SelectionScreenAreaObject != null)
                {
                    SelectionScreenArea = SelectionScreenAreaObject.GetComponent<SelectionScreenAreaScript>();
                }
            }

            // A random 0.5–1 s gap between the two Idle triggers, so the characters do not animate
            // in sync.
            float delayTime = UnityEngine.Random.Range(0.5f, 1f);
           
            // Both characters use this controller's rotation; only their positions come from the
            // spawn points.
            GameObject player1 = Instantiate(MainCharacters[0],
                  PlayersSpawnPoints[0].position,
                  transform.rotation);

            GameObject player2 = Instantiate(MainCharacters[1],
                 PlayersSpawnPoints[1].position,
                  transform.rotation);

            player1.name = "Player1";
            player2.name = "Player2";


            PossiblePlayersGameObject = new List<GameObject>();
            PossiblePlayersGameObject.Add(player1);
            PossiblePlayersGameObject.Add(player2);


            // assign possible players from child scriptin the parent
            if (SelectionScreenArea != null)
            {
                // Hands the same two instances to the selection area, so its indices line up with
                // chosenCharacterIndex.
                SelectionScreenArea.Players = PossiblePlayersGameObject.ToArray();
            }

           

            var anim1 = player1.GetComponent<Animator>();
            anim1.runtimeAnimatorController = selectionController;
            anim1.applyRootMotion = false;
            anim1.avatar = gameplayAvatars[0];

            var anim2 = player2.GetComponent<Animator>();
            anim2.runtimeAnimatorController = selectionController2;
            anim2.applyRootMotion = false;
            anim2.avatar = gameplayAvatars[1];
            // The Idle triggers are set only after a frame has passed since the controllers and
            // avatars were swapped.
            yield return null;

            anim1.SetTrigger("Idle");
            yield return new WaitForSeconds(delayTime);
            anim2.SetTrigger("Idle");
            yield return null;
            // The curtain opens only after both characters have started their idle animation.
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent() { Tag = UITags.HideCurtain }));
        }

        /// <summary>
        /// Sets up the gameplay scene from the persisted selection: it gathers the cameras and
        /// canvases, picks the spawn point, fires the spawn and UI events, starts the music and
        /// then chooses between the opening dialog, the car animation or neither.
        /// </summary>
        IEnumerator HandleGamePlayLoad()
        {

            // -1 means no character was chosen, which happens when gameplay is entered without the
            // selection scene; the first character is used then.
            if (chosenCharacterIndex == -1)
            {
                chosenCharacterIndex = 0;
            }

            // The array order defines the indexes that ChangeCameraEvent.CameraIndex refers to: 0
            // main, 1 and 2 dialog, 3 combo. The combo code relies on slots 0 and 3.
            cameras = new CinemachineVirtualCamera[]
{
    GameObject.Find("Virtual Camera Main").GetComponent<CinemachineVirtualCamera>(),
    GameObject.Find("Virtual Camera Dialog1").GetComponent<CinemachineVirtualCamera>(),
    GameObject.Find("Virtual Camera Dialog2").GetComponent<CinemachineVirtualCamera>(),
    GameObject.Find("Virtual Camera Dialog3 Combo").GetComponent<CinemachineVirtualCamera>()
};

            // The offset is taken once per gameplay load, from the cameras' scene positions,
            // before any switch has moved them.
            CameraComboDiffPosVector = cameras[0].transform.position - cameras[3].transform.position;
            CameraComboDiffRotation = cameras[0].transform.rotation * Quaternion.Inverse(cameras[3].transform.rotation);

            if (DialogCanvas == null)
            {
                DialogCanvas = GameObject.Find("CanvasDialog");
            }

            if (HealthbarCanvas == null)
            {
                HealthbarCanvas = GameObject.Find("CanvasHealthBar");
            }

            PlayersSpawnPoints = new Transform[2];
            PlayersSpawnPoints[0] = GameObject.Find("--- Spawn Point1 ---").transform;
            PlayersSpawnPoints[1] = GameObject.Find("--- Spawn Point2 ---").transform;

            // This is the prefab itself, which goes into SpawnPlayerEvent; no instance is created
            // here.
            Player = MainCharacters[chosenCharacterIndex];

            // Each character starts from its own spawn point, chosen by the same index.
            Transform spawnPoint = PlayersSpawnPoints[chosenCharacterIndex];
            if (RichedCheckpoint)
            {
                // Only x comes from the checkpoint, and the scene's spawn-point transform itself
                // is moved. Example: checkpoint (42,0,3) and spawn point (0,1,5) give (42,1,5).
                spawnPoint.position = new Vector3(CheckpointPosition.x, spawnPoint.position.y, spawnPoint.position.z);
            }
            Avatar avatarState = gameplayAvatars[chosenCharacterIndex];

            // Tworzenie eventu SpawnPlayerEvent
            SpawnPlayerEvent eventData = new SpawnPlayerEvent(
                chosenCharacterIndex,
                Player,
                spawnPoint,
                avatarState,
                gameplayController
                );
            // Logo and photo are set in the UI before the player spawn event fires.
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.SetLogo, PersonId = chosenCharacterIndex }));
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.SetPhoto, PersonId = chosenCharacterIndex }));
            EventBus.Instance.Fire<SpawnPlayerEvent>(new EventData(eventData));
            // Invoke finds the method by its string name, so renaming PlayGamePlayMusic without
            // changing this string stops the music from starting.
            Invoke("PlayGamePlayMusic", 1f);
            yield return new WaitForSeconds(0.5f);
            // For character 1 the player's dialog ids are set and the opening dialog becomes
            // dialogs[2]. Otherwise the dialog field keeps what it already held.
            if (chosenCharacterIndex == 1)
            {
                SetPlayerDialogID(3, 1);
                dialog = dialogs[2];
            }

            if (!SkipDialog)
            {
                if (chosenCharacterIndex == 1)
                {
                    StartCoroutine(RunRemyCarAnimation());
                }
                else
                {
                    // Goes through the UI bus to NewDialogRun in this class, which looks the
                    // dialog up by id.
                    EventBusUI.Instance.Fire<UINewDialogEvent>(new EventData(new UINewDialogEvent() { DialogId = dialog.Id }));
                }
                
            }
            else
            {
                // Skip path, also taken after a respawn, where RespawnPlayer has set SkipDialog.
                EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.HideCurtain }));
                EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.ShowHealthBar }));
            }
        }
        /// <summary>
        /// The curtain coroutine runs alongside this one: the camera switches at 0.5 s while the
        /// curtain is closed, and the timeline is created at 1.5 s, when ShowCurtain starts to open
        /// the curtain again.
        /// </summary>
        IEnumerator RunRemyCarAnimation()
        {
            // Animacja zamknięcia kurtyny
            StartCoroutine(ShowCurtain(1.5f));
            yield return new WaitForSeconds(0.5f);

            // Przełączenie kamery
            ChangeCameraEvent changeCameraEvent = new ChangeCameraEvent()
            {
                CameraIndex = 2,
                DelayBeforChangeInSec = 0,
                Instant = true
            };
            // Slot 2 is the camera found as "Virtual Camera Dialog2".
            EventBusCamera.Instance.Fire<ChangeCameraEvent>(new EventData(changeCameraEvent));
            yield return new WaitForSeconds(1f);

            Instantiate(RemyCarAnimationTimeline, SpawneRemyCarAnimationPosition, Quaternion.Euler(SpawneRemyCarAnimationRotation));
        }


        /// <summary>
        /// Returns null when no dialog has the id.
        /// </summary>
        public Dialog GetDialog(int dialogId)
        {
            return dialogs.FirstOrDefault(x => x.Id == dialogId);
        }

        /// <summary>
        /// Sends music clip index 1 through the event bus rather than playing audio here.
        /// </summary>
        public void PlayGamePlayMusic()
        {
            EventBus.Instance.Fire<PlayMusicClipEvent>(new EventData(new object())
            {
                indeks = 1,
                eventName = "PlayMusicClip"
            });
        }

        void Start()
        {
            // Clears leftover special effects when the controller first starts.
            SpecialEffects.ClearEffect();
        }

        void Update()
        {
            if (TestDialog)
            {
                TestDialog = false;
                // Runs a dialog through the same event path a real dialog uses, so it exercises
                // NewDialogRun and RunDialog as well.
                EventBusUI.Instance.Fire<UINewDialogEvent>(new EventData(new UINewDialogEvent() { DialogId = 10 }));
            }

            if (TestGameOverText)
            {
                TestGameOverText = false;
                StartCoroutine(ShowGameOver());
            }

            if (TestShakeCamera)
            {
                TestShakeCamera = false;
                ShakeCamera.Instance.Shake(ShakeIntensity, TimeToShake);
            }
        }
        /// <summary>
        /// Places the game-over object at the screen centre and, 2 s later, a press-space object
        /// 2.5 units below it, tilted 25 degrees about z. Both are placed at z = -1, which is
        /// forced after the conversion.
        /// </summary>
        public IEnumerator ShowGameOver()
        {
            // Convert the screen position to world position
            Vector3 worldCenter = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, -1));
            worldCenter.z = -1;
            GameObject go = Instantiate(GameOverTextObject, worldCenter, Quaternion.identity);
            go.SetActive(true);

            yield return new WaitForSeconds(2);
            GameObject pr =  Instantiate(PressSpace, worldCenter + new Vector3(0, -2.5f, 0), Quaternion.identity);
            pr.transform.rotation = Quaternion.Euler(0, 0, 25);


        }

        /// <summary>
        /// Returns false and leaves position at Vector3.zero when Player is null. Otherwise it
        /// reports Player's transform position.
        /// </summary>
        public bool GetPlayerPosition(out Vector3 position)
        {
            position = Vector3.zero; // Domyślna wartość


            if (Player == null)
            {
                return false; // Wskazuje, że pozycja gracza nie jest dostępna
            }
            position = Player.transform.position;
            return true;
        }

        /// <summary>
        /// The previous candidate is reset to Idle only if the old index is in range, so a start
        /// value of -1 skips that step. The new index is used without a range check, both here and
        /// in SelectionScreenArea.
        /// </summary>
        public void SetCharacterIndex(int index)
        {
            Debug.Log($"{Time.time} SetCharacterIndex={index}"); // Выведет сообщение в консоль

            if (chosenCharacterIndex >= 0 && chosenCharacterIndex<MainCharacters.Length) 
            PossiblePlayersGameObject[chosenCharacterIndex].GetComponent<Animator>().SetTrigger("Idle");

            chosenCharacterIndex = index;
            Player = MainCharacters[chosenCharacterIndex];

            SelectionScreenArea.SelectPlayer(chosenCharacterIndex);
            PossiblePlayersGameObject[chosenCharacterIndex].GetComponent<Animator>().SetTrigger("Select");
        }

        /// <summary>
        /// Confirms the current choice: it tells the selection area, starts the transition
        /// coroutine and updates the logo right away, while the coroutine is still running.
        /// </summary>
        public void SelectPlayerDefinitelly()
        {
            Debug.Log($"CHOOSEN {chosenCharacterIndex}"); // Выведет сообщение в консоль
            SelectionScreenArea.SelectPlayerBeforeStartingGame(chosenCharacterIndex);
            
            // activate player effect
            StartCoroutine(PlayEffectAndGoTOGame());
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.SetLogo, PersonId = chosenCharacterIndex}));
        }

        /// <summary>
        /// Transition timeline: the StartGame trigger, then thunder sound at 0.5 s, the visual
        /// effect at 0.8 s, screen cover and curtain at 3.8 s, and GamePlay loads at 4.8 s. When
        /// Player is null nothing happens and no scene loads.
        /// </summary>
        IEnumerator PlayEffectAndGoTOGame()
        {
            test++;
            Debug.Log($"PlayEffectAndGoTOGame TEST={test}");
            if (Player != null)
            {
                Player.GetComponent<Animator>().SetTrigger("StartGame");
                yield return new WaitForSeconds(0.5f);

                // play Thunder sound and effect
                Vector3 position = Vector3.zero;
                // get player position
                GetPlayerPosition(out position);
                // Two separate EventData objects with the same name and position, one per event
                // type, so the sound and the visual effect are fired independently.
                EventData VisualEventData = new EventData(position) {eventName="Thunder" };
                EventData thunderSoundEventData = new EventData(position) { eventName = "Thunder" };
                EventBus.Instance.Fire<SoundEvent>(thunderSoundEventData);
                yield return new WaitForSeconds(0.3f);
                EventBus.Instance.Fire<VisualEffectEvent>(VisualEventData);
                yield return new WaitForSeconds(3f);

                SelectionScreenArea.CoverScreenWithColor();
                EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.ShowCurtain}));
                yield return new WaitForSeconds(1);
                // Loading GamePlay makes OnSceneLoaded start HandleGamePlayLoad with the index
                // chosen here.
                SceneManager.LoadScene("GamePlay");
            }
            yield return null;
        }

        void CreateSphere(Vector3 pos)
        {
        }
        /// <summary>
        /// Must be called before any dialog teleport, enemy spawn or end-level event, because those
        /// read PlayerController.
        /// </summary>
        internal void SetPlayerController(GameObject playerController)
        {
            PlayerController = playerController;
        }

        /// <summary>
        /// A CharacterController that stays enabled overrides direct transform changes, so it is
        /// disabled while the player is moved and turned on again one frame later. The component is
        /// looked up before the wait.
        /// </summary>
        public IEnumerator SetPlayerPosition(Vector3 position, Vector3 rotation , float waitTime)
        {

            Debug.Log($"{Time.time} SetPlayerPosition");
            CharacterController charController = PlayerController?.GetComponent<CharacterController>();
            yield return new WaitForSeconds(waitTime);
            Debug.Log($"{Time.time} SetPlayerPosition2");
            charController.enabled = false;
            PlayerController.transform.position = position;
            PlayerController.transform.rotation = Quaternion.Euler(rotation);
            yield return null;
            charController.enabled = true;
        }

        /// <summary>
        /// Closes the curtain, keeps it closed for the given seconds, then opens it. Callers that
        /// start this without yielding go on at once.
        /// </summary>
        IEnumerator ShowCurtain(float TimeToKeepCourtineClose)
        {
            Debug.Log($"{Time.time} ShowCurtain1");
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.ShowCurtain }));

            yield return new WaitForSeconds(TimeToKeepCourtineClose);
            Debug.Log($"{Time.time} ShowCurtain2");
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.HideCurtain }));
            Debug.Log($"{Time.time} ShowCurtain3");
        }

        /// <summary>
        /// Unknown ids and payloads of other types are ignored; a found dialog starts after the
        /// event's WaitBeforeFireDialog delay.
        /// </summary>
        private void NewDialogRun(EventData data)
        {
            Debug.Log($"{Time.time}--NewDialogRun");

            var dialogEvent = data.data as UINewDialogEvent;
            if (dialogEvent != null)
            {
                Dialog dialogItem = dialogs.FirstOrDefault(x => x.Id == dialogEvent.DialogId);
                if (dialogItem != null)
                {
                    StartCoroutine(RunDialog(dialogItem, dialogEvent.WaitBeforeFireDialog));
                }
            }
        }

        /// <summary>
        /// Does nothing when Player is null or has no TurnOfOnAnimatonDialog component.
        /// </summary>
        private void SetPlayerDialogID(int dialogId, int personId)
        {
            TurnOfOnAnimatonDialog turnOfOnAnimatonDialog = Player?.GetComponent<TurnOfOnAnimatonDialog>();
            if (turnOfOnAnimatonDialog != null)
            {
                turnOfOnAnimatonDialog.idDialog = dialogId;
                turnOfOnAnimatonDialog.idPerson = personId;
            }
        }

        IEnumerator RunDialog(Dialog dialog, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            DisplayDialog(dialog);
        }

        /// <summary>
        /// Forces the player into idle first. Curtain, camera change and teleport then run as
        /// parallel coroutines, each with its own delay, and the first sentence is sent after
        /// DialogFirstSentanceDelay. dialogItems[0] is read directly, so a dialog needs at least
        /// one item.
        /// </summary>
        public void DisplayDialog(Dialog dialog, Action callbackAfterDialog = null)
        {

           CallbackAfterDialog = callbackAfterDialog;
            this.dialog = dialog;
            PlayerController player = PlayerController?.GetComponent<PlayerController>();
            player?.SetState(new PlayerStateIdle(player));

            if (dialog.UseCurtainBeforeDialog)
            {
                StartCoroutine(ShowCurtain(dialog.TimeToKeepCurtainClosed));
            }


            if (dialog.ChangeCamera)
            {
                ChangeCameraEvent changeCameraEvent = new ChangeCameraEvent()
                {
                    CameraIndex = dialog.CameraIndexBeforeDialog,
                    DelayBeforChangeInSec = dialog.DelayTochangeCamera,
                    Instant = true
                };
                EventBusCamera.Instance.Fire<ChangeCameraEvent>(new EventData(changeCameraEvent));
            }
            if (dialog.SetPlayerPosition)
            {
                StartCoroutine(SetPlayerPosition(dialog.PlayerPosition, dialog.PlayerRotation, dialog.TimeToMovePlayerBeforDialog));
            }

            SetPlayerDialogID(dialog.Id, dialog.PLayerIdInDialog);
            StartCoroutine(StartFirstSentence(dialog.dialogItems[0], 0, dialog.Id, dialog.DialogFirstSentanceDelay));

        }

        /// <summary>
        /// The dialog panel appears and the health bar hides at once; only the first sentence waits
        /// for the delay.
        /// </summary>
        IEnumerator StartFirstSentence(DialogItem dialogItem, int indeks, int dialogId, float TimeToRunFirstSentence )
        {
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.ShowDialog }));
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.HideHealthBar }));
            yield return new WaitForSeconds(TimeToRunFirstSentence);
            StartCoroutine(SendDialogItem(dialogItem, indeks , dialogId));
        }

        /// <summary>
        /// Every sentence, the first included, waits TimeBetweenDialogPart before it is sent.
        /// Example: a first-sentence delay of 0.5 s and TimeBetweenDialogPart of 1 s show the first
        /// sentence 1.5 s after DisplayDialog. Volume comes from the dialog field, not from a
        /// parameter.
        /// </summary>
        IEnumerator SendDialogItem(DialogItem dialogItem, int indeks , int dialogId)
        {
            yield return new WaitForSeconds(TimeBetweenDialogPart);
            // CallbackAfterDisplayText is how the UI hands control back: it is expected to call
            // DialogCallback with this indeks once the text has been displayed.
            UIDisplayDialogEvent dispDialogEvent = new UIDisplayDialogEvent
            {
                DialogId = dialogId,
                SentenceId = dialogItem.id,
                PersonId = dialogItem.PersonId,
                Volume = dialog.Volume,
                indeks = indeks,
                CallbackAfterDisplayText = DialogCallback,
                Photo = dialogItem.Photo,
                Text = dialogItem.Text,
                TimeIntervalBetweenLetters = TimeBetweenLetters,
                TimeIntervalAfterEnter = TimeBetweenEntersChar,
                Title = dialogItem.Title,
                Tag = dialogItem.Tag,
                TagFloat = dialogItem.TagFloat,
                TagInt = dialogItem.TagInt,
                AudioClip = dialogItem.Sound
            };

            EventBusUI.Instance.Fire<UIDisplayDialogEvent>(new EventData(dispDialogEvent));
        }

        /// <summary>
        /// Example with three items: callback 0 sends item 1, callback 1 sends item 2, and callback
        /// 2 sees 3 &gt;= 3 and finishes the dialog.
        /// </summary>
        private void DialogCallback(int indeks)
        {
            if (indeks + 1 >= dialog.dialogItems.Length)
            {
                StartCoroutine(FinishDialog());
                return;
            }
            StartCoroutine(SendDialogItem(dialog.dialogItems[indeks + 1], indeks + 1, dialog.Id));
        }

        /// <summary>
        /// After DialogLastSentanceDelay it starts the teleport, camera and curtain steps, restores
        /// the UI and schedules the gameplay state. CallbackAfterDialog runs at once, without
        /// waiting for those delayed steps.
        /// </summary>
        IEnumerator FinishDialog()
        {
            Debug.Log($"{Time.time} FinishDialog");
            yield return new WaitForSeconds(dialog.DialogLastSentanceDelay);

            if (dialog.SetPlayerPositionAfterDialog)
            {
               
                StartCoroutine(SetPlayerPosition(dialog.PlayerPositionAfter, dialog.PlayerRotationAtfer , dialog.TimeToMovePlayerAfterDialog));
            }

            if (dialog.ChangeCameraAfterDialog)
            {
                ChangeCameraEvent changeCameraEvent = new ChangeCameraEvent()
                {
                    CameraIndex = dialog.CameraIndexAfterDialog,
                    Delay = true,
                    DelayBeforChangeInSec = dialog.DelayTochangeCameraAfterDialog,

                    Instant = true
                };
                EventBusCamera.Instance.Fire<ChangeCameraEvent>(new EventData(changeCameraEvent));
            }

            if (dialog.UseCurtainAfterDialog)
            {
                StartCoroutine(ShowCurtain(dialog.TimeToKeepCurtainClosed));
            }
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.HideDialog }));
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.ShowHealthBar }));
            PlayerController player = PlayerController?.GetComponent<PlayerController>();
            // The player component is looked up now but applied only after
            // TimeToChangePlayetStateToGameplayAfterDialog.
            StartCoroutine(ChangePlayerState(new PlayerGamePlayState(player), dialog.TimeToChangePlayetStateToGameplayAfterDialog, player));
            CallbackAfterDialog?.Invoke();

           
        }
        /// <summary>
        /// Sets the state after the delay, or logs an error when no PlayerController was found.
        /// </summary>
        IEnumerator ChangePlayerState(BaseState state, float Delay, PlayerController player)
        {
            yield return new WaitForSeconds(Delay);
            player?.SetState(state);

            if (player == null)
            {
                Debug.LogError($"Aftre Dialog -> PlayerController is null Nie można ustawić stanu dla Player");
            }
        }

        /// <summary>
        /// Events tagged "Combo" reposition the combo camera first; all others switch directly.
        /// Other payload types are ignored.
        /// </summary>
        private void ChangeCamera(EventData data)
        {
            Debug.Log($"{Time.time} ChangeCamera");
            var changeCameraEvent = data.data as ChangeCameraEvent;
            if (changeCameraEvent != null)
            {
                if (changeCameraEvent.Tag != "Combo")
                {
                    StartCoroutine(ChangeCameraCoroutine(changeCameraEvent));
                    return;
                }
                StartCoroutine(ChangeComboCameraCoroutine(changeCameraEvent));
            }
        }

        IEnumerator ChangeCameraCoroutine(ChangeCameraEvent changeCameraEvent)
        {
            // The delay can be 0, which still yields, so the switch lands a frame later at the
            // earliest.
            yield return new WaitForSeconds(changeCameraEvent.DelayBeforChangeInSec);
            Debug.Log($"{Time.time} ChangeCamera2");
            // In instant mode the previous camera drops to LowPriority and the target gets an
            // ever-increasing priority, so the most recent switch always outranks every earlier
            // one. For example, 20 becomes 21, then 22.
            if (changeCameraEvent.Instant)
            {
                // When the target is the current camera, it first drops to LowPriority and then
                // gets the new top value, so it stays in front.
                cameras[CameraIndex].Priority = LowPriority;
                cameras[changeCameraEvent.CameraIndex].Priority = ++HightPriority;

                // Włącz kamerę, jeśli jest wyłączona
                if (!cameras[changeCameraEvent.CameraIndex].gameObject.activeSelf)
                {
                    // A deactivated camera cannot win on priority, so the target is switched on as
                    // well.
                    cameras[changeCameraEvent.CameraIndex].gameObject.SetActive(true);
                }
            }
            else
            {
                // Zawsze włącz kamerę docelową
                cameras[changeCameraEvent.CameraIndex].gameObject.SetActive(true);

                // Wyłącz kamerę bieżącą tylko, jeśli inna niż docelowa
                if (changeCameraEvent.CameraIndex != CameraIndex)
                {
                    // Non-instant mode works by activation alone and leaves priorities untouched.
                    cameras[CameraIndex].gameObject.SetActive(false);
                }
            }

            // Updated in both modes, so the next switch demotes or deactivates the right camera.
            CameraIndex = changeCameraEvent.CameraIndex;
        }

        IEnumerator ChangeComboCameraCoroutine(ChangeCameraEvent changeCameraEvent)
        {
            yield return new WaitForSeconds(changeCameraEvent.DelayBeforChangeInSec);
            // The combo camera starts from its first offset to the main camera.
            cameras[3].transform.position = cameras[0].transform.position - CameraComboDiffPosVector;
            // Because the stored difference is main0 * inverse(combo0), inverse(difference) *
            // main0 gives back combo0, so the combo camera keeps its original angle to the main
            // camera.
            cameras[3].transform.rotation = Quaternion.Inverse(CameraComboDiffRotation) * cameras[0].transform.rotation;
            // The delay has already been waited here; clearing it stops ChangeCameraCoroutine from
            // waiting a second time. It changes the event object itself.
            changeCameraEvent.DelayBeforChangeInSec = 0;
            // Yielding the nested coroutine makes this one end only after the switch is done.
            yield return StartCoroutine(ChangeCameraCoroutine(changeCameraEvent));
        }

        internal void SetPlayer(GameObject player)
        {
            Player = player;
        }

        /// <summary>
        /// Returns a new array, or null before the selection scene has loaded.
        /// </summary>
        internal GameObject[] GetPlayers()
        {
             return PossiblePlayersGameObject?.ToArray();
        }

        /// <summary>
        /// Both flags stay set after this call, so the reload and every later scene load go
        /// straight to gameplay without the opening dialog.
        /// </summary>
        internal void RespawnPlayer()
        {
            lauchGameplayImmediately = true;
            SkipDialog = true;
            StartCoroutine(ReloadScene());
        }

        /// <summary>
        /// The curtain closes, the active scene unloads after 1 s, and GamePlay loads 1.5 s after
        /// that. OnSceneLoaded then runs HandleGamePlayLoad, which applies the checkpoint.
        /// </summary>
        private IEnumerator ReloadScene()
        {
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent { Tag = UITags.ShowCurtain }));
            yield return new WaitForSeconds(1f);
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);

            yield return new WaitForSeconds(1.5f);
            SceneManager.LoadSceneAsync("GamePlay");

        }

        /// <summary>
        /// Wraps the spawn in a coroutine, because SpawnUntypicalEnemy waits a frame before it
        /// creates the enemy.
        /// </summary>
        private void onSpawnUntypicalEnemy(EventData data)
        {
            StartCoroutine(SpawnUntypicalEnemy(data));
        }
        /// <summary>
        /// This waits a frame before spawning. The enemy faces the player on the horizontal plane
        /// at its own height, and its start state is chosen from the value set on its
        /// EnemyController.
        /// </summary>
        public IEnumerator SpawnUntypicalEnemy(EventData data)
        {
            var enemyData = data.data as SpawnUntypicalEnemyEvent;
            EnemyType enemy = null;
            Vector3 position = Vector3.zero;
            if (enemyData != null)
            {
                 enemy = enemyData.enemyType;
            }
            
            if (enemy != null)
            {
                position = enemyData.position;
                yield return null;
                GameObject spawedEnemy =  Instantiate(enemy.enemyPrefab, position, Quaternion.identity);
                var playerPosition = PlayerController.transform.position;

                // Oblicz punkt, w który ma patrzeć przeciwnik
                Vector3 lookAt = new Vector3(playerPosition.x, spawedEnemy.transform.position.y, playerPosition.z);

                spawedEnemy.transform.LookAt(lookAt);

                var enemyController = spawedEnemy.GetComponent<EnemyController>();
                // The enemy's data is set before the start state is chosen and assigned.
                enemyController.SetEnemyData(enemy.GetEnemyData());
                // Start states other than these two leave the enemy with no state set here.
                switch (enemyController.StartStateEnemy)
                {
                    case StartStateEnemyEnum.EnemyIdle:
                        enemyController.SetState(new EnemyIdleState(spawedEnemy));
                        break;
                    case StartStateEnemyEnum.EnemyWolfIdle:
                        enemyController.SetState(new EnemyWolfIdleState(spawedEnemy));
                        break;

                }
                yield return null;
            } 
            // Logged whether or not an enemy was spawned.
            Debug.Log("Werewolf spawnReceive");

           
        }

        /// <summary>
        /// Returns the length of the first clip in the Animator's controller whose name matches
        /// exactly, or -1 when there is no controller or no match. Callers must check for a
        /// negative result before using it as a duration.
        /// </summary>
        public float GetAnimationDurationByClipName(string clipName , Animator anim)
        {
            // Pobierz aktualnie przypisany kontroler animacji
            RuntimeAnimatorController runtimeController = anim.runtimeAnimatorController;

            if (runtimeController == null)
            {
                Debug.LogError("Brak kontrolera animacji w Animatorze.");
                return -1f;
            }

            // Szukaj animacji o podanej nazwie
            foreach (AnimationClip clip in runtimeController.animationClips)
            {
                if (clip.name == clipName)
                {
                    return clip.length;
                }
            }

            // Zwróć -1, jeśli nie znaleziono animacji
            return -1f;
        }

        /// <summary>
        /// Switches the player to the end-game state; nothing else happens here at the end of a
        /// level.
        /// </summary>
        private void onEndLevel(EventData data)
        {
            PlayerController player = PlayerController?.GetComponent<PlayerController>();
            player.SetState(new PLayerEndGameState(player));
        }

        internal void QuitGame()
        {
            // Application.Quit does nothing when running inside the Unity editor.
            Application.Quit();
        }
    }
}
