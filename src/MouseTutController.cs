/*
 * Runs a two-step mouse tutorial as a state machine whose State_Enter and State_Update methods the
 * state library calls on state changes and each frame. Callers go to Attract, start the tutorial
 * with an optional callback, or end it. Holding both buttons fills a meter that leads from
 * HoldPrompt to HoldSuccess, and scrolling then fills a second meter through ScrollPrompt to
 * ScrollSuccess, where the callback runs. Each Enter first kills running fades, then sets or fades
 * the canvas groups for its step. Input comes from the mouse or, with raw input off, from the
 * public input fields.
 */
using DG.Tweening;
using MonsterLove.StateMachine;
using UnityEngine;
using UnityEngine.UI;

public class MouseTutController : MonoBehaviour
{
    /// <summary>
    /// With useRawInput on, HandleMouseButtons overwrites the two button flags each frame.
    /// </summary>
    [Header( "Inputs" )]
    public bool leftMouseButtonHeld;
    public bool rightMouseButtonHeld;
    /// <summary>
    /// Read only when useRawInput is off; its absolute value is added each scroll-handling frame
    /// and is never reset here, so a value left in place keeps adding up.
    /// </summary>
    public float scrollDelta;

    [Header("Elements")]
    public GameObject   mainParent;
    public Image        mouseImage;
    public CanvasGroup  mouseImageCanvasGroup;
    public CanvasGroup  attractCanvasGroup;
    public CanvasGroup  mouseHoldLCanvasGroup;
    public CanvasGroup  mouseHeldLCanvasGroup;
    public CanvasGroup  mouseHoldRCanvasGroup;
    public CanvasGroup  mouseHeldRCanvasGroup;
    public CanvasGroup  mouseScrollCanvasGroup;
    public CanvasGroup  holdPromptCanvasGroup;
    public CanvasGroup  holdSuccessCanvasGroup;
    public Transform    holdSuccessYesTarget;
    public CanvasGroup  scrollPromptCanvasGroup;
    public CanvasGroup  scrollSuccessCanvasGroup;

    public VFXTrigger   yes;
    private Transform   yesTransform;

    [Header( "Settings" )]
    [Tooltip("If you disable this, you'll have to set the booleans from other scripts. Assuming any mouse.")]
    public bool         useRawInput = true;
    /// <summary>
    /// Seconds of holding both buttons to go from 0 to 1, and below, seconds of release to drain 1
    /// back to 0.
    /// </summary>
    public float        timeToFilled = 2.0f;
    public float        timeToEmpty = 4.0f;
    /// <summary>
    /// Lets the hold meter run past 1 up to 1 plus this value; with 0.25 and timeToEmpty 4, a full
    /// meter survives about one second of release before falling back to 1.
    /// </summary>
    public float        mouseHoldGrace = 0.25f;
    public float        HoldSuccessMessageTime = 3;
    /// <summary>
    /// Total absolute scroll-axis travel needed in ScrollPrompt; a third of it also ends
    /// HoldSuccess early.
    /// </summary>
    public float        scrollTarget = 22;
    public float        fadeDuration = 1.0f;  

    /// <summary>
    /// Hold meter, kept in 0 to 1 plus mouseHoldGrace; the states compare it with 1 to choose
    /// between prompting and success.
    /// </summary>
    private float       mouseProgression;
    private Material    mouseMaterial;

    private float       scrollEnergy;
    /// <summary>
    /// Time HoldSuccess was entered, used to time its message.
    /// </summary>
    private float       startTime;

    private float       scrollCount;
    private Vector3     originalScrollTranslationAmplitude;

    private StateMachine<States>    fsm;
    private DoneCallback            doneCallback;

    public enum         States
    {
        Init,
        Attract,
        HoldPrompt,
        HoldSuccess,
        ScrollPrompt,
        ScrollSuccess,
        Done
    };

    public delegate void    DoneCallback();
        
    void Awake()
	{
		// Initialize binds the state methods by name on this component; entering Init here hides
		// everything before Start runs.
		fsm = StateMachine<States>.Initialize( this );
		fsm.ChangeState( States.Init );
	}
    
	void Start()
	{
        if ( mouseImage != null )
        {
            // Copies the image material so the _Fill values written later change only this image,
            // not other users of the shared material.
            mouseImage.material = new Material( mouseImage.material );
            mouseMaterial = mouseImage.material;
        }

        if(yes != null)
        {
            // yesTransform is set only when yes exists, matching the yes check in TriggerYes.
            yesTransform = yes.GetComponent<Transform>();
        }

        holdPromptCanvasGroup.alpha = 0;
    }

    [ContextMenu( "Go to attract" )]
    public void StartAttract()
    {
        fsm.ChangeState( States.Attract );
    }

	[ContextMenu( "Start tutorial" )]
	public void StartTutorial( DoneCallback newDoneCallback = null )
	{
		// A null callback is allowed; ScrollSuccess_Enter checks before calling it.
		doneCallback = newDoneCallback;
		fsm.ChangeState( States.HoldPrompt );
	}
    
    [ContextMenu( "End tutorial" )]
    public void EndTutorial()
    {
        fsm.ChangeState( States.Done );
    }

    public States GetCurrentState()
    {
        return fsm.State;
    }
    
    private void HandleMouseButtons()
    {
        if( useRawInput )
        {
            if ( Input.GetMouseButton(0) )
            {
                leftMouseButtonHeld = true;
            }
            else
            {
                leftMouseButtonHeld = false;
            }

            if ( Input.GetMouseButton(1) )
            {
                rightMouseButtonHeld = true;
            }
            else
            {
                rightMouseButtonHeld = false;
            }
        }

        // Swap the idle and pressed button graphics by alpha so each side shows whether its button
        // is down.
        if ( leftMouseButtonHeld )
        {
            mouseHoldLCanvasGroup.alpha = 0;
            mouseHeldLCanvasGroup.alpha = 1;
        }
        else
        {
            mouseHoldLCanvasGroup.alpha = 1;
            mouseHeldLCanvasGroup.alpha = 0;
        }

        if ( rightMouseButtonHeld )
        {
            mouseHoldRCanvasGroup.alpha = 0;
            mouseHeldRCanvasGroup.alpha = 1;
        }
        else
        {
            mouseHoldRCanvasGroup.alpha = 1;
            mouseHeldRCanvasGroup.alpha = 0;
        }

        if( leftMouseButtonHeld && rightMouseButtonHeld )
        {
            // Rises at 1/timeToFilled per second: with 2 s, holding from 0 reaches 1 after 2 s and
            // the 1.25 cap after 2.5 s.
            mouseProgression = Mathf.Clamp(mouseProgression + Time.deltaTime / timeToFilled, 0.0f, 1.0f + mouseHoldGrace);
        }
        else
        {
            // Any frame without both buttons drains at 1/timeToEmpty per second, so a brief slip
            // loses only a little progress.
            mouseProgression = Mathf.Clamp(mouseProgression - Time.deltaTime / timeToEmpty, 0.0f, 1.0f + mouseHoldGrace);            
        }
    }

    private void HandleScroll()
    {
        if( useRawInput )
            scrollCount += Mathf.Abs( Input.GetAxis( "Mouse ScrollWheel" ) );
        else
            scrollCount += Mathf.Abs( scrollDelta );
    }

    void Init_Enter()
    {
        // Killing first keeps a fade still running from the last state from overriding the alpha
        // values set below; every Enter does the same.
        KillTextTweens();
        attractCanvasGroup.alpha = 0;
        mouseImageCanvasGroup.alpha = 0;
        mouseScrollCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.alpha = 0;
        holdSuccessCanvasGroup.alpha = 0;
        scrollPromptCanvasGroup.alpha = 0;
        scrollSuccessCanvasGroup.alpha = 0;
        mainParent.SetActive( false );

        // Both meters start over whenever the tutorial resets or returns to attract.
        mouseProgression = 0;
        scrollCount = 0;
    }

    void Attract_Enter()
    {
        KillTextTweens();
        attractCanvasGroup.alpha = 1;
        mouseImageCanvasGroup.alpha = 0;
        mouseScrollCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.alpha = 0;
        holdSuccessCanvasGroup.alpha = 0;
        scrollPromptCanvasGroup.alpha = 0;
        scrollSuccessCanvasGroup.alpha = 0;        
        mainParent.SetActive( true );

        mouseProgression = 0;
        scrollCount = 0;
    }

	void HoldPrompt_Enter()
	{
        KillTextTweens();
        attractCanvasGroup.alpha = 0;
        // Only the mouse image and the prompt fade in; the other groups are set at once.
        mouseImageCanvasGroup.DOFade(1.0f, fadeDuration);
        mouseScrollCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.DOFade(1.0f, fadeDuration);
        holdSuccessCanvasGroup.alpha = 0;
        scrollPromptCanvasGroup.alpha = 0;
        scrollSuccessCanvasGroup.alpha = 0;
        mainParent.SetActive( true );
	}

	void HoldPrompt_Update()
	{
        HandleMouseButtons();

        if ( mouseMaterial != null )
        {
            mouseMaterial.SetFloat("_Fill", Mathf.Clamp01(mouseProgression));
            mouseMaterial.SetFloat("_Fill2", 0.0f);
        }
        
        // Crossing 1 passes this step, while the meter can keep rising into the grace range during
        // HoldSuccess.
        if( mouseProgression >= 1.0f )
        {
            TriggerYes( holdSuccessYesTarget );
            fsm.ChangeState( States.HoldSuccess );
        }
	}

	void HoldSuccess_Enter()
	{
        KillTextTweens();
        attractCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.alpha = 0;
        mouseScrollCanvasGroup.alpha = 0;        
        holdSuccessCanvasGroup.DOFade(1.0f, fadeDuration);
        scrollPromptCanvasGroup.alpha = 0;
        scrollSuccessCanvasGroup.alpha = 0;
        // Scrolling done while the success message shows counts toward leaving it early.
        scrollCount = 0;
        startTime = Time.time;
	}

	void HoldSuccess_Update()
	{
        HandleMouseButtons();
        HandleScroll();

        // The message leaves after HoldSuccessMessageTime seconds or once scrolling passes a third
        // of scrollTarget, e.g. 7.26 of 22; a meter back at 1 or below returns to HoldPrompt.
        if(Time.time >= startTime + HoldSuccessMessageTime)
        {
            fsm.ChangeState( States.ScrollPrompt );
        }

        if(mouseProgression <= 1.0f)
        {
            fsm.ChangeState( States.HoldPrompt );
        }
        else if( scrollCount / scrollTarget > 0.33f)
        {
            fsm.ChangeState( States.ScrollPrompt );
        }
	}

	void ScrollPrompt_Enter()
	{
        KillTextTweens();
        attractCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.alpha = 0;
        mouseScrollCanvasGroup.DOFade(1.0f, fadeDuration);
        holdSuccessCanvasGroup.alpha = 0;
        scrollPromptCanvasGroup.DOFade(1.0f, fadeDuration);
        scrollSuccessCanvasGroup.alpha = 0;
        scrollCount = 0;
	}

	void ScrollPrompt_Update()
	{
        HandleMouseButtons();

        // Letting go long enough to drain the grace range sends the player back to the hold step.
        if( mouseProgression <= 1.0f )
        {
            fsm.ChangeState( States.HoldPrompt );
        }
        
        HandleScroll();

        if ( mouseMaterial != null )
        {
            mouseMaterial.SetFloat("_Fill", 1.0f);
            // The first meter shows full while the second shows scroll progress, e.g. 11 of 22
            // gives 0.5.
            mouseMaterial.SetFloat("_Fill2", Mathf.Clamp01(scrollCount / scrollTarget));
        }

        if( scrollCount >= scrollTarget )
        {
            // The effect appears at the scroll prompt text.
            TriggerYes( scrollPromptCanvasGroup.transform );
            fsm.ChangeState( States.ScrollSuccess );
        }

	}

	void ScrollSuccess_Enter()
	{
        KillTextTweens();
		// The callback runs on entering success, before the fades start; within this class Done
		// follows only from EndTutorial.
		if (doneCallback != null)
		{
			doneCallback();
		}

        attractCanvasGroup.alpha = 0;
        // The mouse fades out and the success text fades in, while mainParent stays active.
        mouseImageCanvasGroup.DOFade(0, fadeDuration);
        mouseScrollCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.alpha = 0;
        holdSuccessCanvasGroup.alpha = 0;
        scrollPromptCanvasGroup.alpha = 0;
        scrollSuccessCanvasGroup.DOFade(1.0f, fadeDuration);		
    }

    void Done_Enter()
    {
        KillTextTweens();
        attractCanvasGroup.alpha = 0;
        mouseImageCanvasGroup.alpha = 0;
        mouseScrollCanvasGroup.alpha = 0;
        holdPromptCanvasGroup.alpha = 0;
        holdSuccessCanvasGroup.alpha = 0;
        scrollPromptCanvasGroup.alpha = 0;
        scrollSuccessCanvasGroup.alpha = 0;
        // Hiding the parent ends all tutorial visuals; Init does the same but also resets the
        // meters.
        mainParent.SetActive( false );
    }

    void TriggerYes( Transform target )
    {
        if ( yes != null )
        {
            // Lifts the effect 0.01 units above the target in y.
            yesTransform.position = target.position + new Vector3(0, 0.01f, 0);
            yes.Trigger();
        }
    }

    /// <summary>
    /// Kills the fades of every group that the states fade, so none outlives its state.
    /// </summary>
    private void KillTextTweens()
    {
        DOTween.Kill(mouseImageCanvasGroup);
        DOTween.Kill(mouseScrollCanvasGroup);
        DOTween.Kill(attractCanvasGroup);
        DOTween.Kill(holdPromptCanvasGroup);
        DOTween.Kill(holdSuccessCanvasGroup);
        DOTween.Kill(scrollPromptCanvasGroup);
        DOTween.Kill(scrollSuccessCanvasGroup);
    }
}
