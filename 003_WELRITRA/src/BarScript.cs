/*
 * Holds a bar value against a maximum and draws it through a Slider, an Image fill or a
 * SpriteRenderer tint. Damage runs TakeDamage, then PreviewDamageTaken for defense, reduction and
 * multiplier, then decreaseCurrValue; healing runs gainHealth, then increaseCurrValue. Both end in
 * updateValues, which refreshes the text, restarts the fill animation and fires onDead once when
 * the value drops to zero. Update applies regen per second and moves the drawn fill toward the
 * ratio each frame. Floating numbers are rich text or DamageNumbersPro prefabs, chosen by colour
 * key.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class BarScript : MonoBehaviour {

	public Slider slider;
	public Image barImage;
	public SpriteRenderer barSpriteRenderer;

	public BarType barType;

	public GameObject character;

	public TMP_Text text;

	public double currValue = 50;

	public double maxValue = 100;

	/// <summary>
	/// Units per second: a positive value heals only while canRegen is set, and a negative value
	/// drains whatever canRegen says.
	/// </summary>
	public double regen = 0;

	public double defense;

	public float damageReduction;

	public float damageMultiplier = 1f;

	/// <summary>
	/// decreaseCurrValue sets this when the value drops to zero, and specialUpdates clears it after
	/// firing onDead, so each drop fires onDead once.
	/// </summary>
	public bool justDied = false;

	public bool colorLerp = true;

	public bool allowBarLerping = true;

	public float defaultLerpDuration = 0.5f;

	/// <summary>
	/// Progress of the fill animation from 0 to 1, advanced by deltaTime/defaultLerpDuration.
	/// </summary>
	float durationOfBarLerp;

	bool barLerping = false;

	bool isSlider;

	// Color on empty and on full
	public Color emptyBarColor = new Color( 1f, 0.6f, 0f );
	public Color fullBarColor = Color.green;

	bool canRegen = true;

	public bool canDie = true;

	/// <summary>
	/// Percent chance that decreaseCurrValue applies at all. Random.Range(0, 100) yields 0–99, so
	/// 100 always applies, 0 never does, and 30 applies on rolls 0–29.
	/// </summary>
	public float chanceToConsume = 100;

	public double ratio {
		get {
			return currValue/maxValue;
		}
	}

	public double percent {
		get {
			return 100*currValue/maxValue;
		}
	}

	public bool isAlive {
		get {
			return currValue > 0;
		}
	}

	void Awake() {

		if ( slider == null ) {

			isSlider = false;

		} else {

			isSlider = true;

		}

		if ( barImage == null && barSpriteRenderer == null ) {

			barLerping = false;

		}


	}

	public void SetCanRegen( bool _canRegen ) {

		canRegen = _canRegen;

	}

	// Update is called once per frame
	void Update()
    {

		if ( regen > 0 && canRegen ) {

			// With regen 5 and a 0.02 s frame, this adds 0.1 and shows no floating number.
			gainHealth( regen*Time.deltaTime, false );

		} else if ( regen < 0 ) {

			decreaseCurrValue( -regen*Time.deltaTime );

		}

		// The start point is what the bar already shows, so reading it back each frame makes the
		// fill ease out toward the target rather than move at a fixed pace.
		float sliderPercentage = 1f;

		if ( isSlider ) {

			sliderPercentage = slider.value;

		} else {

			// Non-slider bars read the fill from barImage; sprite-only bars start from the current value.
			sliderPercentage = barImage != null ? barImage.fillAmount : (float)( currValue/maxValue );

		}

		float currPercentage = (float)( currValue/maxValue );

		if ( currPercentage < 0 ) {

			currPercentage = 0;

		}

		if ( barLerping ) {

			durationOfBarLerp += Time.deltaTime/defaultLerpDuration;

			// With the default 0.5 s, t reaches 1 after about 30 frames at 60 fps; the fill then
			// equals the target and the animation stops.
			if ( durationOfBarLerp >= 1f ) {

				barLerping = false;

			}

			sliderPercentage = Mathf.Lerp( sliderPercentage, currPercentage, durationOfBarLerp );

		} else {

			sliderPercentage = currPercentage;

		}

		if ( isSlider ) {

			slider.value = sliderPercentage;

		} else {

			if ( barImage != null ) barImage.fillAmount = sliderPercentage;

		}

		if ( colorLerp ) {

			if ( barImage != null ) {

				// Color.Lerp clamps t, so a half-full bar is tinted midway between emptyBarColor
				// and fullBarColor.
				barImage.color = Color.Lerp( emptyBarColor, fullBarColor, sliderPercentage );

			} else if ( barSpriteRenderer != null ) {

				barSpriteRenderer.color = Color.Lerp( emptyBarColor, fullBarColor, sliderPercentage );

			}

		}

	}

	/// <summary>
	/// -1 means leave that value; updateValues calls this with no arguments only to restart the
	/// animation from zero.
	/// </summary>
	void lerpTo( float currentHealth = -1, float maxHealth = -1 ) {

		if ( currentHealth != -1 ) {

			currValue = currentHealth;

		}

		if ( maxHealth != -1 ) {

			maxValue = maxHealth;

		}

		barLerping = true;
		durationOfBarLerp = 0f;

	}

	public void gainHealth( double amt, bool showNumbers = true, bool showTextAtMousePosition = false ) {

		// A health bar at zero cannot be healed through here, while other bar types can fill from
		// empty.
		if ( currValue > 0 || barType != BarType.health ) {

			increaseCurrValue( amt, showNumbers, showTextAtMousePosition );

		}

	}

	public void TakeDamageAfterDelay( double amt, float delay = 0.2f, string color = WHITE, float ignoreDamageReductionPercent = 0 ) {

		StartCoroutine( TakeDamageCR( amt, delay, color, ignoreDamageReductionPercent ) );

	}

	IEnumerator TakeDamageCR( double amt, float delay, string color, float ignoreDamageReductionPercent = 0 ) {

		// Scaled-time wait, so a timeScale change stretches the delay; deactivating the object
		// first drops the hit.
		yield return new WaitForSeconds( delay );

		TakeDamage( amt, true, color, ignoreDamageReductionPercent );

	}

	/// <summary>
	/// Damage floors at 1 after defense and again at the end, so any hit, even with negative input,
	/// deals at least 1. Example: 50 incoming minus defense 10 gives 40; damageReduction 20 with
	/// 50% ignored gives factor 10 and 36; damageMultiplier 1.5 gives 54.
	/// </summary>
	public double PreviewDamageTaken( double incomingDamage, float ignoreDamageReductionPercent = 0 ) {

		if ( incomingDamage < 0 ) {

			incomingDamage = 0;

		}

		double damageTakenAfterDefense = incomingDamage-defense;

		if ( damageTakenAfterDefense < 1 ) {

			damageTakenAfterDefense = 1;

		}

		float damageReductionFactor = damageReduction*( 1 - Mathf.Clamp01( ignoreDamageReductionPercent / 100 ) );

		if ( damageReductionFactor < 0 ) {

			damageReductionFactor = 0;

		}

		damageTakenAfterDefense *= ( 100-damageReductionFactor )/100;

		damageTakenAfterDefense *= damageMultiplier;

		if ( damageTakenAfterDefense < 1 ) {

			damageTakenAfterDefense = 1;

		}

		return damageTakenAfterDefense;

	}

	public delegate void OnDead();

	public OnDead onDead;

	/// <summary>
	/// The colony's name for onDead.
	/// </summary>
	public OnDead onHealthReachZero { get { return onDead; } set { onDead = value; } }

	// The colony's world-space bars: the entity the bar follows and how long it stays shown.
	public GameObject entity;
	public float durationAlive;
	public Image flashingImg;

	// The colony's fighters show their own numbers (SpawnDamageNumbers) and have no defense.
	public void takeDamage( double amt ) {
		TakeDamageBypassingDefense( amt, false );
	}

	public void setMaxValue( double maxValue ) {
		setValues( -1, maxValue );
	}

	public void decreaseMaxValue( double amt ) {
		setValues( -1, maxValue - amt );
	}

	/// <summary>
	/// Does nothing on a dead bar. When this bar's character is the current enemy, the
	/// after-defense damage can become the highest damage dealt.
	/// </summary>
	public void TakeDamage( double amt, bool showNumbers = true, string color = WHITE, float ignoreDamageReductionPercent = 0, bool showTextAtMousePosition = false ) {

		if ( isAlive ) {

			double damageTaken = PreviewDamageTaken( amt, ignoreDamageReductionPercent );

			decreaseCurrValue( damageTaken, showNumbers, color, showTextAtMousePosition );

			// Track highest damage dealt
			if ( character == Enemy.instance.gameObject && damageTaken > Game.current.highestDamageDealt ) {

				Game.current.highestDamageDealt = damageTaken;

			}

		}

	}

	public void TakeDamageBypassingDefense( double amt, bool showNumbers = true ) {

		if ( isAlive ) {

			decreaseCurrValue( amt, showNumbers );

		}

	}

	public void decreaseCurrValue( double amt, bool showNumbers = false, string color = WHITE, bool showTextAtMousePosition = false ) {

		// The roll comes before everything else, so a failed roll leaves the value and justDied
		// untouched.
		if ( UnityEngine.Random.Range( 0, 100 ) >= chanceToConsume ) {

			return;

		}

		if ( currValue > 0 ) {

			double prevCurrValue = currValue;

			currValue -= amt;

			// Example: 30 minus 50 ends at 0 and sets justDied. With canDie false the bar refills
			// to maxValue, and justDied is not set.
			if ( currValue <= 0 ) {
				
				currValue = 0;

				if ( !canDie ) {

					currValue = maxValue;

				}

			}

			if ( currValue <= 0 && prevCurrValue > 0 ) {

				justDied = true;

			}

			// The number shown is the requested amount, not the amount actually removed.
			if ( showNumbers ) {

				displayNumbers( amt, color, showTextAtMousePosition );

			}

			updateValues();

		}

	}

	public void increaseCurrValue( double amt, bool showNumbers = false, bool showTextAtMousePosition = false ) {

		if ( currValue < maxValue ) {

			currValue += amt;

			if ( currValue > maxValue ) {

				currValue = maxValue;

			}

			if ( showNumbers ) {

				if ( Main.instance.gameData.hasNewDamageNumbers ) {

					displayNumbers( amt, barType == BarType.health ? HEAL : MANA, showTextAtMousePosition );

				} else {

					displayNumbers( amt, barType == BarType.health ? GREEN : CYAN, showTextAtMousePosition );

				}

			}

			updateValues();

		}

	}

	/// <summary>
	/// These strings serve as rich-text colour values for legacy numbers and as keys into
	/// numberPrefabs when hasNewDamageNumbers is set.
	/// </summary>
	public const string RED = "red";
	public const string YELLOW = "yellow";
	public const string ORANGE = "orange";
	public const string MAGENTA = "#ff00ff";
	public const string WHITE = "white";
	public const string GREEN = "green";
	public const string CYAN = "#00ffff";
	public const string CANNON = "cannon";
	public const string CHOMP = "chomp";
	public const string BLINDING_FURY = "bf";
	public const string HEAL = "heal";
	public const string MANA = "mana";
	public const string HYPER_CRIT = "hyper-crit";
	public const string OMEGA_CRIT = "omega-crit";

	public void displayNumbers( double amt, string colour, bool showTextAtMousePosition = false ) {

		// No numbers are shown while offline progress is still being granted or when floating
		// numbers are off in settings.
		if ( Toolbox.instance && !Toolbox.instance.grantOfflineRewards.hasFinishedGrantingOfflineProgress ) {

			return;

		}

		if ( !SaveLoad.settings.FloatingNumbers ) {

			return;

		}

		int index = -1;

		// Only the keys below map to prefabs. Any other colour, such as MAGENTA, GREEN or CYAN,
		// leaves index at -1 and falls back to a rich-text number wrapped in <color=…>.
		if ( Main.instance.gameData.hasNewDamageNumbers ) {

			switch ( colour ) {
				case ( WHITE ):
					index = 0;
					break;
				case ( YELLOW ):
					index = 1;
					break;
				case ( ORANGE ):
					index = 2;
					break;
				case ( RED ):
					index = 3;
					break;
				case ( CANNON ):
					index = 4;
					break;
				case ( CHOMP ):
					index = 5;
					break;
				case ( BLINDING_FURY ):
					index = 6;
					break;
				case ( HEAL ):
					index = 7;
					break;
				case ( MANA ):
					index = 8;
					break;
				case ( HYPER_CRIT ):
					index = 9;
					break;
				case ( OMEGA_CRIT ):
					index = 10;
					break;
			}

		}

		if ( showTextAtMousePosition ) {

			if ( index == -1 ) {

				ObjectPool.createTextAtActualPosition( "<color=" + colour + ">" + Game.ConvertToString( amt, false ) + "</color>", Input.mousePosition );

				return;

			}

			// The mouse position is converted to canvas-local coordinates so the prefab spawns
			// under the pointer.
			RectTransform canvas = ObjectPool.instance.canvasRectTransform;

			// Create UI element
			Vector2 anchoredPosition;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(
				canvas,
				Input.mousePosition,
				null, // Use null for Screen Space - Overlay canvas
				out anchoredPosition
			);

			DamageNumbersPro.DamageNumberGUI damageNumberGUI = DamageNumberManager.instance.numberPrefabs[index];
			damageNumberGUI.SpawnGUI( canvas, anchoredPosition, Game.ConvertToString(amt,false) );

			return;

		}

		// Actual world position
		Vector3 objectPos = character.transform.position + new Vector3( 0, 0.4f, 0 );

		// Offsets add up: base 0.4, plus 0.15 for legacy numbers, plus 0.25 for CANNON or 0.55 for
		// CHOMP and BLINDING_FURY, so a legacy cannon number sits 0.8 above the character.
		if ( !Main.instance.gameData.hasNewDamageNumbers ) {

			objectPos += new Vector3( 0, 0.15f, 0 );

		}

		// Different height for different colour (cannon is lower)
		if ( colour == CANNON ) {

			objectPos += new Vector3( 0, 0.25f, 0 );

		}
		else if ( colour == CHOMP || colour == BLINDING_FURY ) {

			objectPos += new Vector3( 0, 0.55f, 0 );

		}

		// Random offset position for damage number
		Vector3 randomOffset = new Vector3( 0, Random.Range( -0.1f, 0.1f ), Random.Range( -0.1f, 0.1f ) );

		Vector3 posForText = objectPos + randomOffset;

		if ( index == -1 ) {

			ObjectPool.createText( "<color=" + colour + ">" + Game.ConvertToString( amt, false ) + "</color>", posForText );

			return;

		}

		// New-style numbers live on the UI canvas, so the world point goes to screen space and
		// then to canvas-local space.
		Vector3 v3 = Camera.main.WorldToScreenPoint( posForText );
		RectTransform canvas2 = ObjectPool.instance.canvasRectTransform;

		// Create UI element
		Vector2 anchoredPosition2;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(
			canvas2,
			v3,
			null, // Use null for Screen Space - Overlay canvas
			out anchoredPosition2
		);

		DamageNumbersPro.DamageNumberGUI damageNumberGUI2 = DamageNumberManager.instance.numberPrefabs[index];
		damageNumberGUI2.SpawnGUI( canvas2, anchoredPosition2, Game.ConvertToString( amt, false ) );

	}

	public void refill() {

		// Goes straight to increaseCurrValue, so unlike gainHealth it also refills a health bar at
		// zero; a full bar is left unchanged.
		increaseCurrValue( maxValue - currValue );

	}

	/// <summary>
	/// Values are stored as given, then updateValues refreshes the text, restarts the animation and
	/// runs the death check.
	/// </summary>
	public void setValues( double currValue = -1, double maxValue = -1 ) {

		if ( currValue != -1 ) {

			this.currValue = currValue;

		}

		if ( maxValue != -1 ) {

			this.maxValue = maxValue;

		}

		updateValues();

	}

	public void updateText() {

		// minMax shows value/max. Experience adds a percentage, or shows a lock sprite while the
		// system is locked or in the demo. Health shows 1 for values between 0 and 1, and
		// percentage rounds, so 37.6 shows as "38%".
		if ( barType == BarType.minMax ) {

			text.text = Game.ConvertToString( currValue, false ) + "/" + Game.ConvertToString( maxValue );

		} else if ( barType == BarType.experience ) {

			if ( Game.current.hasUnlockedExpSystem && !Main.instance.gameData.isDemo ) {

				text.text = Game.ConvertToString( currValue, false ) + "/" + Game.ConvertToString( maxValue ) + " (" + Game.ConvertToString( ratio * 100 ) + "%)";

			} else {

				text.text = "<size=80%><sprite name=Lock></size>";

			}

		} else if ( barType == BarType.health ) {

			double displayedValue = currValue;

			// If it's close to 0 but not 0, display 1
			if ( displayedValue>0 && displayedValue<1 ) {

				displayedValue = 1;

			}

			text.text = Game.ConvertToString( displayedValue, false );

		} else if ( barType == BarType.percentage ) {

			text.text = ( currValue / maxValue * 100 ).ToString("F0") + "%";

        } else if ( barType != BarType.DontUpdateText ) {

            text.text = Game.ConvertToString( currValue, false ) + "";

        }

	}

	void updateValues() {

		if ( text != null ) {

			updateText();

		}

		if ( allowBarLerping ) {

			lerpTo();

		}

		specialUpdates();

	}

	void specialUpdates() {

		// With canDie false, justDied is never set, so this only fires for bars that can die.
		if ( justDied && currValue <= 0 && canDie ) {

			healthReachesZero();

			justDied = false;

		}

	}

	void healthReachesZero() {

		onDead?.Invoke();

	}

	public void InstaKill( bool showNumbers = true ) {

		if ( isAlive ) {

			// Removes exactly currValue without defense, but the chanceToConsume roll still
			// applies.
			TakeDamageBypassingDefense( currValue, showNumbers );

		}

	}

}
