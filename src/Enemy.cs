/*
 * Drives one enemy on the field by switching named states on its StateManager. The state
 * components do the per-state work and report back through CharacterMessage. OnCharacterMessage
 * chains those reports into the next state, such as Walk to Idle and back, and republishes every
 * message through onMessaging, which EnemyManager watches for entering and exiting. Each frame the
 * world position is copied into cache, so the saved record follows the enemy.
 */
using UnityEngine;
using System.Collections;

public class Enemy : Character, IAnimatable
{
	public StateManager stateManager;

	public UISprite sprite;

	public CharacterAnimator animator;

	public CharacterFlip flip;

	public CharacterSpeaker speaker;

	public CharacterMessageTimer messageTimer;

	public Chaser chaser;

	public Shooter shooter;

	public FieldEnemyCache cache;

	private Transform _cachedTransform;

	private EnemyMetadata _metadata;

	private Shadow _shadow;

	public event System.EventHandler<System.EventArgs> willKilled = delegate { };
	
	public event System.EventHandler<System.EventArgs> onErase = delegate {};
	public event System.EventHandler<MessageArgs> onMessaging = delegate {};


	private Character _aimedBy;


	private Vector3 toPos;


	/// <summary>
	/// The setter also hands the metadata to animator, so animator must already be assigned
	/// whenever metadata is set.
	/// </summary>
	public EnemyMetadata metadata
	{
		get
		{
			return _metadata;
		}
		set
		{
			_metadata = value;
			animator.characterMetadata = value;
		}
	}

	public string state
	{
		get
		{
			return stateManager.currentStateName;
		}
	}

	public Shadow shadow
	{
		get
		{
			return _shadow;
		}
	}

	public new Area movableArea
	{
		get
		{
			return base.movableArea;
		}
		set
		{
			base.movableArea = value;
		}
	}

	void Awake()
	{
		_cachedTransform = this.transform;

		chaser.onActivate += OnChaserActivate;
		chaser.onDeactivate += OnChaserDeactivate;
	}

	// Use this for initialization
	void Start()
	{
		// Start runs after GenerateEnemy has applied the cached scale, so the 0.8 scale set below
		// is the one the enemy keeps.
		stateManager.stateChanging += OnStateChanging;
		stateManager.stateChanged += OnStateChanged;
		
		//  Enemyサイズの変更
		gameObject.transform.localScale = Vector3.one * 0.8f;
	}

	// Update is called once per frame
	void Update()
	{
		cache.position = _cachedTransform.position;
	}
	
	void OnDestroy()
	{
		// CreateShadow parents the shadow to the enemy's parent, not to the enemy, so it would
		// outlive the enemy unless it is destroyed here.
		if(_shadow)
		{
			Destroy(_shadow.gameObject);
		}
	}

	void OnStateChanging(object sender, StateChangingEventArgs a)
	{
		// A change to Walk or Idle keeps the running message timer; any other target state stops
		// it.
		if (a.to == "Walk" || a.to == "Idle")
			return;

		messageTimer.Stop();
	}

	void OnStateChanged(object sender, StateChangedEventArgs a)
	{
	}

	Shadow CreateShadow()
	{
		GameObject shadowObj = Instantiate(Resources.Load("Home/Shadow")) as GameObject;
		Shadow shadow = shadowObj.GetComponent<Shadow>();
		Transform shadowTransform = shadow.transform;
		
		// The shadow follows the enemy through its position tracer instead of being its child.
		shadow.positionTracer.target = this.transform;
		shadowTransform.parent = this.transform.parent;
		shadowTransform.localScale = Vector3.one;
		
		shadow.name = this.name + " " + shadow.name;
		
		return shadow;
	}
		
	public void FixDepth(bool yes)
	{
		PositionToDepth positionToDepth = sprite.GetComponent<PositionToDepth>();
		positionToDepth.enabled = yes == false;
	}

	public bool IsAimed(Character sender)
	{
		return _aimedBy == sender;
	}


	public void Aim(Character sender)
	{
		_aimedBy = sender;
		
		stateManager.ChangeState("Aimed");
	}

	public void CancelAim(Character sender)
	{
		// An enemy in Damage or Erase stays there; cancelling the aim must not pull it back to
		// Idle.
		if(isDamaged)
			return;

		animator.spriteAnimator.Sprite.collider.enabled = true;
		_aimedBy = null;

		Idle();
	}

	
	
	public bool isDamaged
	{
		get
		{
			return stateManager.currentStateName == "Damage" || stateManager.currentStateName == "Erase";
		}
	}

    public void Enter()
    {
		stateManager.ChangeState("Enter", new Hashtable{ {"enemy", this }});
    }
	
	public void Damage(Character sender)
	{
		// willKilled fires before the state change, so EnemyManager drops the enemy from its list
		// and saved caches before the Damage state starts.
		willKilled(this, System.EventArgs.Empty);
		stateManager.ChangeState("Damage");
	}
	
	public void GoAway()
	{
		CharacterMessage("exiting");
		
		stateManager.ChangeState("Go Away");
	}
	
	public void Erase()
	{
		stateManager.ChangeState("Erase");
		onErase(this, System.EventArgs.Empty);
	}
	
	public void Idle()
	{
		stateManager.ChangeState("Idle");
	}
	
	public void Walk()
	{
		stateManager.ChangeState("Walk");
	}
	
	public void Freeze()
	{
		stateManager.ChangeState("Freeze");
	}
	
	
	public void PlayAnimation(string animationName)
	{
		float animationSpeed = 1.0f;
		
		// Idle plays the Stand clip, and Windy plays three times faster. For example, Windy loops
		// at speed 3, while Idle plays Stand once at speed 1.
		if(animationName == "Idle")
		{
			animationName = "Stand";
		}
		else if(animationName == "Windy")
		{
			animationSpeed = 3.0f;
		}
		
		bool isRepeatMode = animationName == "Walk" || animationName == "Windy";
		
		animator.PlayAnimation(animationName, isRepeatMode, animationSpeed);
	}	
	
	public void EnemyGoAwayState(Vector3 to)
	{
		toPos = to;
	}
	
	public void goAwayStart()
	{
		StartCoroutine("moveStart", toPos);
	}
	
	IEnumerator moveStart(Vector3 to)
	{
		// This is a slow chase toward the stored point with z held fixed, and the coroutine ends
		// one frame after starting it.
		chaser.speed = 0.02f;
		chaser.freezeZ = true;
		chaser.Chase(to);
		yield return null;
	}
	
	protected override void OnCharacterMessage(string msg)
	{
		onMessaging(this, new MessageArgs(msg));
		
		if(msg == "entering" || msg == "exiting")
		{
		}
		else if(msg == "walk_complete")
		{
			Idle();
		}
		else if(msg == "idle_complete")
		{
			Walk();
		}
		else if (msg == "appeal_trigger")
		{
			if (isDamaged)
				return;

			stateManager.ChangeState("Appeal");
		}
		else
		{
			// Any other message, such as complete_enter or appeal_complete from the state
			// components, returns the enemy to Idle.
			Idle();
		}
	}
	
	
	void OnChaserActivate()
	{
	}
	
	void OnChaserDeactivate()
	{
	}
	
	
	public class MessageArgs : System.EventArgs
	{
		public string message;
		
		public MessageArgs(string message)
		{
			this.message = message;
		}
	}
}
