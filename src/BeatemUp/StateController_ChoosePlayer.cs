/*
 * Defines the abstract BaseState that every state derives from, and a MonoBehaviour that holds one
 * state and ticks it each frame. Two EventBus events choose the state: SelectPlayerMenuEvent
 * installs SelectCharacterState and StartGameEvent installs IdleState, both built with this
 * controller. The handlers are registered in Awake and removed in both OnDisable and OnDestroy.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.InputSystem;

namespace BeatemUp 
{
    [System.Serializable]
    public abstract class BaseState
    {
        protected InputController InputContr;
        protected int ChosenCharacterIndex = -1;
        public string stateName;
        protected UnityEngine.GameObject[] MainCharacters;
        protected UnityEngine.GameObject Player;
        protected UnityEngine.Rigidbody rigidBody;
        protected Vector2 LastInputMove = Vector2.zero;
        protected Animator Animator;

        /// <summary>
        /// Returns the state to run next; returning this keeps the current one.
        /// </summary>
        public abstract BaseState Update();

        /// <summary>
        /// Copies characters, player and chosen index from GameController.Instance and reads the
        /// player's Rigidbody, so GameController.Player must already be set.
        /// </summary>
        public void AssignVariables()
        {
            MainCharacters = GameController.Instance.MainCharacters;
            Player = GameController.Instance.Player;
            ChosenCharacterIndex = GameController.Instance.chosenCharacterIndex;
            rigidBody = Player.GetComponent<Rigidbody>();
        }
    }

    public class StateController_ChoosePlayer : MonoBehaviour
    {
        private GameObject[] MainCharacters;
        public InputController InputContr;
        private Vector2 LastInputMove = Vector2.zero;



        [SerializeField]
        public BaseState state;
        public string stateName;

        void Awake()
        {
            InputContr = GetComponent<InputController>();

            EventBus.Instance.Register<StartGameEvent>(OnStartGame);
            EventBus.Instance.Register<SelectPlayerMenuEvent>(OnSelectionMenu);

        }

        private void Start()
        {
            MainCharacters = GameController.Instance.MainCharacters;
        }
        void OnStartGame(EventData data)
        {
            SetGamePlayState();
        }

        void OnDestroy()
        {
            EventBus.Instance.Unsubscribe<StartGameEvent>(OnStartGame);
            EventBus.Instance.Unsubscribe<SelectPlayerMenuEvent>(OnSelectionMenu);
        }

        void OnDisable()
        {
            EventBus.Instance.Unsubscribe<StartGameEvent>(OnStartGame);
            EventBus.Instance.Unsubscribe<SelectPlayerMenuEvent>(OnSelectionMenu);
        }

        void OnSelectionMenu(EventData data)
        {
            SetGameSelectionPlayerState();
        }

        public void SetGameSelectionPlayerState()
        {
            Debug.Log("SetGameSelectionPlayerState -- start game");
            state = new SelectCharacterState(this);
        }

        public void SetGamePlayState()
        {
            Debug.Log("SetGamePlayState -- start game");
            state = new IdleState(this);
        }

        void Update()
        {
            // The returned state is not stored, so here the state changes only through the Set
            // methods or a write to the public field. When the field is null, the frame is
            // skipped.
            state?.Update();
        }
    }
}
