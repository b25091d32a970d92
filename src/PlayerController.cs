/*
 * Drives the single persistent player. Each frame it either snaps the player onto the current
 * accessibility hotspot, cycled with Tab and Shift+Tab, or sets the rigidbody velocity from
 * keyboard or Android joystick input. Both paths then derive a facing, pick one of sixteen idle or
 * walk animation states and clamp the position to the bounds from SetBounds. In
 * audio-accessibility mode, coroutines speak the hotspot name and a chain of instruction clips.
 * GameManager holds the hotspot list, the counter and the flags these steps share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{

    /// <summary>
    /// Set in Start to the first player; other scripts reach the player through it.
    /// </summary>
    public static PlayerController instance;

    [Header("Movement Variables")]
    [SerializeField] private Rigidbody2D myRigidBody2D;
    [SerializeField] private SpriteRenderer mySpriteRenderer;
    [SerializeField] private float moveSpeed;

    [Header("Teleport Variables")]
    public string areaTransitionName;
    /// <summary>
    /// These start at Vector3.zero and Update clamps every frame, so SetBounds must run before the
    /// player is expected to move.
    /// </summary>
    private Vector3 bottomLeftLimit;
    private Vector3 topRightLimit;

    //Animations
    private int currentFrame;
    private float amountTime;
    /// <summary>
    /// This frame's facing, taken from the velocity floored to whole numbers.
    /// </summary>
    private int directionX;
    private int directionY;
    /// <summary>
    /// Last recorded input or hotspot direction; the idle pose faces this way.
    /// </summary>
    private int lastDirectionX;
    private int lastDirectionY;
    /// <summary>
    /// When false, velocity is forced to zero and Tab hotspot navigation is ignored.
    /// </summary>
    public bool canMove = true;



    /// <summary>
    /// One clip per PlayerState; the switch in Update calls AnimationUpdate on the one that matches
    /// myState.
    /// </summary>
    [SerializeField] private AnimationData idleAnimUp;
    [SerializeField] private AnimationData idleAnimDown;
    [SerializeField] private AnimationData idleAnimLeft;
    [SerializeField] private AnimationData idleAnimRight;
    [SerializeField] private AnimationData walkAnimUp;
    [SerializeField] private AnimationData walkAnimDown;
    [SerializeField] private AnimationData walkAnimLeft;
    [SerializeField] private AnimationData walkAnimRight;
    [SerializeField] private AnimationData idleAnimUpRight;
    [SerializeField] private AnimationData idleAnimDownRight;
    [SerializeField] private AnimationData idleAnimUpLeft;
    [SerializeField] private AnimationData idleAnimDownLeft;
    [SerializeField] private AnimationData walkAnimUpRight;
    [SerializeField] private AnimationData walkAnimDownRight;
    [SerializeField] private AnimationData walkAnimUpLeft;
    [SerializeField] private AnimationData walkAnimDownLeft;

    /// <summary>
    /// Keeps its previous value when no branch below picks a state, for example when idle with no
    /// recorded direction.
    /// </summary>
    private PlayerState myState;

    //Accessibility
    public Coroutine instructionCoroutine;
    /// <summary>
    /// Keeps the first instance and destroys later duplicates; the survivor persists across scene
    /// loads.
    /// </summary>
    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    private void Update() 
    {
        //Check when player moves between hotspots
        if (GameManager.instance.audioAccessibility && GameManager.instance.myHotspots.Length>0 )
        {
            // Shift+Tab steps back one hotspot and Tab steps forward; the Shift check comes first
            // because Tab alone would also match it.
            if(canMove) 
            {
                if (Input.GetButton("Shift") && Input.GetButtonDown("Tab")) {StartCoroutine(AccessibilityMovement(-1));}
                else if (Input.GetButtonDown("Tab")) { StartCoroutine(AccessibilityMovement(1)); }
            }

            //Start position
            if (GameManager.instance.audioAccCounter == -1)
            {
                // A counter of -1 means no hotspot has been chosen yet, so the player stands on
                // the starting hotspot without an offset.
                transform.position = new Vector3(GameManager.instance.myStartingHotspot.myHotspot.transform.position.x,
                    GameManager.instance.myStartingHotspot.myHotspot.transform.position.y, transform.position.z);

                AccessibilityAnimUpdate(GameManager.instance.myStartingHotspot);

                // AccessibilityStartMap clears newMapEntered before its first yield, so the intro
                // audio starts only once per map, not on every frame.
                if (GameManager.instance.newMapEntered)
                {
                    StartCoroutine(AccessibilityStartMap());
                }
            }
            //Normal update
            else
            {
                // The counter must be a valid index here; AccessibilityMovement wraps it into 0 to
                // Length-1.
                Hotspot newHotspot = GameManager.instance.myHotspots[GameManager.instance.audioAccCounter];

                if (newHotspot!=null&&newHotspot.myHotspot!=null)
                {
                    // Stands at the hotspot position plus its myAmountX/myAmountY offset, keeping
                    // the current z.
                    transform.position = new Vector3(
                    newHotspot.myHotspot.transform.position.x + newHotspot.myAmountX ,
                    newHotspot.myHotspot.transform.position.y + newHotspot.myAmountY , transform.position.z);
                }
                else
                {
                    Debug.LogWarning("Hotspots non trovati!");
                }

                // The facing comes from the hotspot's myDirection through lastDirectionX/Y, which
                // the idle pose below uses; a missing hotspot keeps the last facing.
                if (newHotspot != null) AccessibilityAnimUpdate(newHotspot);

            }

            //Stop audio instructions if something is happening (not hotspot navigation)
            if (GameManager.instance.isMenuOpen || GameManager.instance.isDialogActive || GameManager.instance.isTeleporting 
                || GameManager.instance.isShopActive || GameManager.instance.isBattleActive 
                || GameManager.instance.isAccMoving || GameManager.instance.isAccMenuOpen)
            {
                // Only the coroutine is stopped and the reference stays set, so this check repeats
                // every frame while any of these flags is true.
                if (instructionCoroutine != null) { StopInstructions(); }
            }

        }
        else
        {
            // Without accessibility or hotspots, velocity comes from input, with each axis rounded
            // to -1, 0 or 1 and then scaled by moveSpeed.
            if (canMove)
            {
                //Normal movement, mobile and desktop
                if (Application.platform == RuntimePlatform.Android)
                {
                    // Example: a joystick Horizontal of 0.6 rounds to 1 and 0.4 rounds to 0, so
                    // each axis moves at either full moveSpeed or not at all.
                    myRigidBody2D.velocity = new Vector2(Mathf.Round(MobileInput.instance.myJoystick.Horizontal), Mathf.Round(MobileInput.instance.myJoystick.Vertical)) * moveSpeed;
                }
                else
                {
                    myRigidBody2D.velocity = new Vector2(Mathf.Round(Input.GetAxisRaw("Horizontal")), Mathf.Round(Input.GetAxisRaw("Vertical"))) * moveSpeed;
                }
            }
            else
            {
                //When player is stopped
                myRigidBody2D.velocity = Vector2.zero;
            }
        }

        // The hotspot branch never writes velocity, so in that mode these reflect whatever
        // velocity was last set.
        directionX = Mathf.FloorToInt(myRigidBody2D.velocity.x);
        directionY = Mathf.FloorToInt(myRigidBody2D.velocity.y);

        // While moving, records the raw input direction so that the idle pose later keeps facing
        // the last way walked.
        if(directionX != 0 || directionY != 0 && canMove)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                lastDirectionX = Mathf.RoundToInt(MobileInput.instance.myJoystick.Horizontal);
                lastDirectionY = Mathf.RoundToInt(MobileInput.instance.myJoystick.Vertical);
            }
            else
            {
                lastDirectionX = Mathf.RoundToInt(Input.GetAxisRaw("Horizontal"));
                lastDirectionY = Mathf.RoundToInt(Input.GetAxisRaw("Vertical"));
            }
        }

        //Animations
        if (myRigidBody2D.velocity == Vector2.zero)
        {
            if (lastDirectionX > 0)
            {
                if (lastDirectionY > 0) { myState = PlayerState.IdleUpRight; }
                else if (lastDirectionY < 0) { myState = PlayerState.IdleDownRight; }
                else { myState = PlayerState.IdleRight; }
            }
            else if (lastDirectionX < 0)
            {
                if (lastDirectionY > 0) { myState = PlayerState.IdleUpLeft; }
                else if (lastDirectionY < 0) { myState = PlayerState.IdleDownLeft; }
                else { myState = PlayerState.IdleLeft; }
            }
            else if (lastDirectionY > 0) { myState = PlayerState.IdleUp; }
            else if (lastDirectionY < 0) { myState = PlayerState.IdleDown; }

        }
        else
        {
            // Walking states use this frame's direction with the same priority.
            if (directionX > 0)
            {
                if (directionY > 0) { myState = PlayerState.WalkUpRight; }
                else if (directionY < 0) { myState = PlayerState.WalkDownRight; }
                else { myState = PlayerState.WalkRight; }
            }
            else if (directionX < 0)
            {
                if (directionY > 0) { myState = PlayerState.WalkUpLeft; }
                else if (directionY < 0) { myState = PlayerState.WalkDownLeft; }
                else { myState = PlayerState.WalkLeft; }
            }
            else if (directionY > 0) { myState = PlayerState.WalkUp; }
            else if (directionY < 0) { myState = PlayerState.WalkDown; }
        }

        // Passes the sprite renderer to the AnimationData of the chosen state.
        switch (myState)
        {
            case PlayerState.IdleUp: idleAnimUp.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleDown: idleAnimDown.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleLeft: idleAnimLeft.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleRight: idleAnimRight.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkUp: walkAnimUp.AnimationUpdate(mySpriteRenderer);break;
            case PlayerState.WalkDown: walkAnimDown.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkLeft: walkAnimLeft.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkRight: walkAnimRight.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleUpRight: idleAnimUpRight.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleDownRight: idleAnimDownRight.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleUpLeft: idleAnimUpLeft.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.IdleDownLeft: idleAnimDownLeft.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkUpRight: walkAnimUpRight.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkDownRight: walkAnimDownRight.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkUpLeft: walkAnimUpLeft.AnimationUpdate(mySpriteRenderer); break;
            case PlayerState.WalkDownLeft: walkAnimDownLeft.AnimationUpdate(mySpriteRenderer); break;

        }

        // Clamping runs after every movement path, including hotspot snapping; for example, limits
        // of x 0.5 to 9.5 hold x=10 at 9.5.
        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, bottomLeftLimit.x, topRightLimit.x),
            Mathf.Clamp(transform.position.y, bottomLeftLimit.y, topRightLimit.y),
            transform.position.z);
    }

    /// <summary>
    /// Insets the corners by 0.5 on x and 1.0 on y; for example, corners (0,0,0) and (10,8,0) give
    /// limits (0.5,1,0) to (9.5,7,0).
    /// </summary>
    public void SetBounds(Vector3 bottomLeft, Vector3 topRight) 
    {
        bottomLeftLimit = bottomLeft + new Vector3(0.5f,1.0f,0f);
        topRightLimit = topRight - new Vector3(.5f,1.0f,0f);
    }

    //GENERIC ACCESSIBILITY
    IEnumerator AccessibilityStartMap() 
    {
        // isAccMoving stays true while the intro plays, which makes Update stop any instruction
        // audio during it.
        GameManager.instance.isAccMoving = true;
        GameManager.instance.newMapEntered = false;


        

        // Instruction clip 0 plays first, then the map's own clip if GameManager has one; each
        // wait equals the clip's length, so the clips play one after another.
        AudioManager.instance.PlayInstructionSound(0);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[0].length);

        if (GameManager.instance.mapSfx != null)
        {
            AudioManager.instance.PlayAccSound(GameManager.instance.mapSfx);
            yield return new WaitForSeconds(GameManager.instance.mapSfx.length);
        }
        

        GameManager.instance.isAccMoving = false;

        // Stored so that later movement or the flags checked in Update can stop it.
        instructionCoroutine = StartCoroutine(AccessibilityFirstInstruction());
    }

    /// <summary>
    /// Shifts the counter by move (+1 or -1 from Update) and wraps it. It then speaks the hotspot's
    /// localized name and starts the instruction sequence.
    /// </summary>
    IEnumerator AccessibilityMovement(int move)
    {
        AccessibilityUI.instance.panelCoroutineDone = false;

        // Stops running instructions first so they do not overlap the new hotspot's name.
        if (instructionCoroutine != null)
        {
            StopInstructions();
        }

        GameManager.instance.audioAccCounter += move;

        // Wraps both ways: with 5 hotspots, 4+1 becomes 0 and 0-1 becomes 4.
        if (GameManager.instance.audioAccCounter > GameManager.instance.myHotspots.Length-1)
        {
            GameManager.instance.audioAccCounter = 0;
        }
        else if (GameManager.instance.audioAccCounter < 0)
        {
            GameManager.instance.audioAccCounter = GameManager.instance.myHotspots.Length-1;
        }

        // The clip name comes from the hotspot's myID in the hotspots localization file, under the
        // language path.
        AudioClip clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Hotspots/" + 
            LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.hotspots,
            GameManager.instance.myHotspots[GameManager.instance.audioAccCounter].myID));



        if ( clip != null)
        {
            // isAccMoving is true only while the name plays; a missing clip goes straight to the
            // instructions.
            GameManager.instance.isAccMoving = true;
            AudioManager.instance.PlayAccSound(clip);
            yield return new WaitForSeconds(clip.length);
            GameManager.instance.isAccMoving = false;



        }
        else
        {
            Debug.LogError("Audio dell'hotspot mancante!");
        }

        instructionCoroutine = StartCoroutine(AccessibilityInstructions());

    }

    /// <summary>
    /// After a 3-second pause, plays fixed instruction clips around one chosen by the hotspot's
    /// myIstruction; each wait equals the clip's length, so the clips never overlap.
    /// </summary>
    public IEnumerator AccessibilityInstructions()
    {
        yield return new WaitForSeconds(3.0f);
        AudioManager.instance.PlayInstructionSound(1);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[1].length);
        AudioManager.instance.PlayInstructionSound(4);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[4].length);
        AudioManager.instance.PlayInstructionSound(3);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[3].length);

        AudioClip clip = null;

        // Each HospotAction maps to one line ID in the instructions file; any other value leaves
        // clip null, and that step is skipped.
        switch(GameManager.instance.myHotspots[GameManager.instance.audioAccCounter].myIstruction)
        {
            case Hotspot.HospotAction.AndareEst: 
                clip=Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions,15));
                break;
            case Hotspot.HospotAction.AndareNord:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 12));
                break;
            case Hotspot.HospotAction.AndareOvest:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 13));
                break;
            case Hotspot.HospotAction.AndareSud:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 14));
                break;
            case Hotspot.HospotAction.Entrare:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 20));
                break;
            case Hotspot.HospotAction.Esaminare:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 18));
                break;
            case Hotspot.HospotAction.Leggere:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 17));
                break;
            case Hotspot.HospotAction.Parlare:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 16));
                break;
            case Hotspot.HospotAction.Uscire:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 19));
                break;
            case Hotspot.HospotAction.Salvare:
                clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" +
                LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, 21));
                break;

        }

        if(clip != null)
        {
            AudioManager.instance.PlayAccSound(clip);
            yield return new WaitForSeconds(clip.length);
            
        }

        AudioManager.instance.PlayInstructionSound(2);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[2].length);

        AudioManager.instance.PlayInstructionSound(5);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[5].length);

        AudioManager.instance.PlayInstructionSound(3);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[3].length);

        AudioManager.instance.PlayInstructionSound(6);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[6].length);

        AudioManager.instance.PlayInstructionSound(7);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[7].length);
    }

    /// <summary>
    /// Shorter sequence started on map entry, when no hotspot is selected yet, so it has no
    /// hotspot-specific clip.
    /// </summary>
    IEnumerator AccessibilityFirstInstruction()
    {
        yield return new WaitForSeconds(3.0f);

        AudioManager.instance.PlayInstructionSound(1);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[1].length);

        AudioManager.instance.PlayInstructionSound(5);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[5].length);

        AudioManager.instance.PlayInstructionSound(3);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[3].length);

        AudioManager.instance.PlayInstructionSound(7);
        yield return new WaitForSeconds(AudioManager.instance.instructionSfx[7].length);

    }


    /// <summary>
    /// Sets the idle facing from the hotspot's direction; any other direction value leaves the last
    /// facing unchanged.
    /// </summary>
    private void AccessibilityAnimUpdate(Hotspot newHotspot)
    {
        switch (newHotspot.myDirection)
        {
            case Hotspot.HotspotDir.Up: lastDirectionX = 0; lastDirectionY = 1; break;
            case Hotspot.HotspotDir.Left: lastDirectionX = -1; lastDirectionY = 0; break;
            case Hotspot.HotspotDir.Down: lastDirectionX = 0; lastDirectionY = -1; break;
            case Hotspot.HotspotDir.Right: lastDirectionX = 1; lastDirectionY = 0; break;
        }
    }

    /// <summary>
    /// Requires instructionCoroutine to be non-null; every caller checks this first.
    /// </summary>
    private void StopInstructions()
    {
        StopCoroutine(instructionCoroutine);
    }

    /// <summary>
    /// Eight facings, each either idle or walking; Update picks one state per frame.
    /// </summary>
    private enum PlayerState
    {
        IdleUp,
        IdleDown,
        IdleLeft,
        IdleRight,
        WalkUp,
        WalkDown,
        WalkLeft,
        WalkRight,
        IdleUpRight,
        IdleDownRight,
        IdleUpLeft,
        IdleDownLeft,
        WalkUpRight,
        WalkDownRight,
        WalkUpLeft,
        WalkDownLeft,
    }

}
