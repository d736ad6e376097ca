/*
 * Drives the player ball. It reacts to plates, trampolines, springboards, boosts and coins through
 * the collision and trigger hooks inherited from Element, and turns those events into speed,
 * vertical velocity, score, currency, camera effects, sounds and trails. The fields speed,
 * springboard, trampoline and boost carry state from these hooks to UpdateGame. On each call
 * UpdateGame rebuilds the physics velocity from them and checks whether the ball has fallen far
 * enough below nearby plates or trampolines to enter the LOSE state. OnGround and OnLand hold the
 * shared landing effects.
 */
using DG.Tweening;
using UnityEngine;
using Melvero.Audio;
using Melvero.Platform;
using System;


namespace Melvero.Application.Entities
{

public class Character : Ball
{

#region Declarations

[System.Serializable]
public struct AudioSources
{
	public AudioSource boost;
	public AudioSource plate;
	public AudioSource streak;
	public AudioSource streakAnimationStart;
	public AudioSource streakAnimationLoop;
	public AudioSource trampoline;
	public AudioSource springboard;
}

[System.Serializable]
public struct AudioSourcesStates
{
	public Melvero.Audio.State coin;
}


[HeaderAttribute("Audio sources references")]
public AudioSources audioSources;

public AudioSourcesStates audioSourcesStates;

[HeaderAttribute("Character references")]
public Node trail1;

public Node trail2;

public Node streakAnimation1;

public Node streakAnimation2;

public Node content;

public Node decoration;

/// <summary>
/// Subtracted from rotation after each UpdateRotation, so the spin winds down. Values below zero
/// are never applied, because UpdateRotation clamps at zero.
/// </summary>
[HeaderAttribute("Character settings")]
public double rotationDecreaseFactor;

/// <summary>
/// Speed lost on each UpdateGame call while airborne, never going below speedMin.
/// </summary>
public double speedDecreaseFactor;

/// <summary>
/// Seeds speed when OnGame starts a run.
/// </summary>
public double speedStart;

public double speedMin;

/// <summary>
/// Forward speed that UpdateGame feeds into Z velocity. Plates and trampolines set it, boosts and
/// springboards raise it, and a springboard zeroes it after spending it.
/// </summary>
protected double speed;

protected double rotation;

/// <summary>
/// Set to 1 by a springboard and reduced by 0.01 per UpdateGame call, so the extra forward push of
/// up to 80 fades over 100 calls.
/// </summary>
protected double springboard;

/// <summary>
/// Set to 1 by a trampoline, cleared by a plate and reduced by 0.02 per UpdateGame call, so its
/// downward term of up to 10 fades over 50 calls.
/// </summary>
protected double trampoline;

protected bool ground;

/// <summary>
/// True after a boost pad until the next ground contact. A springboard hit while it is true adds 10
/// extra speed.
/// </summary>
protected bool boost;

/// <summary>
/// Shader streak amount from 0 to 1. OnLand tweens it and Update writes it to the _Streak material
/// float every frame.
/// </summary>
protected float streak;

#endregion

#region Callbacks

/// <summary>
/// Resets the run state when the pooled ball is created. Boost starts true and stays true until the
/// first ground contact.
/// </summary>
protected override void OnCreate()
{
    base.OnCreate();

    this.ground = false;

    this.boost = true;

    this.springboard = 0.0;

    this.trampoline = 0.0;

    this.rotation = 0.0;

    this.speed = 0.0;

    this.streak = 0;

    Node_Scale.SetScale(this, 1.0);

    Node_Position.SetPosition(this, 0.0, 0.0, 0.0);

    Node_Rotation.SetRotation(this, 0.0, 0.0, 0.0);

    this.UpdateTexture();

    this.streakAnimation1.GetComponent<ParticleSystem>().Stop();

    this.streakAnimation2.GetComponent<ParticleSystem>().Stop();

    // The trails are created and cleared at the reset position, so they start empty.
    Node_Trail.ClearTrail(this.trail1.Create());

    Node_Trail.ClearTrail(this.trail2.Create());
}

protected override void OnDestroy()
{
    base.OnDestroy();

    // Stops the looping streak sound along with the ball.
    Sound.Stop(this.audioSources.streakAnimationLoop);
}

#endregion

#region Collisions and Triggers

protected override void OnCollisionStayWithPlate(Collision collision, Plate plate)
{
    base.OnCollisionStayWithPlate(collision, plate);
}

protected override void OnCollisionEnterWithPlate(Collision collision, Plate plate)
{
    base.OnCollisionEnterWithPlate(collision, plate);
}

protected override void OnCollisionExitWithPlate(Collision collision, Plate plate)
{
    base.OnCollisionExitWithPlate(collision, plate);
}

protected override void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline)
{
    base.OnCollisionEnterWithTrampoline(collision, trampoline);

    // Speed is taken from Math.Random(60, 100) and an upward Y velocity of 100 is applied.
    // Trampoline is set to 1, so UpdateGame pulls the ball back down over the next 50 calls.
    this.speed = Math.Random(60, 100);

    this.trampoline = 1.0;

    Node_Physics.SetVelocityY(this, 100.0);

    // Ends the airborne timing that a springboard started, before the shared ground effects run.
    this.controller.counter.OnTimeFinish();

    this.OnGround(true);

    Sound.Play(this.audioSources.trampoline, -1, -1);
}

protected override void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline)
{
    base.OnCollisionExitWithTrampoline(collision, trampoline);

    this.OnGround(false);
}

protected override void OnTriggerEnterWithCoin(Collider collider, Coin coin)
{
    base.OnTriggerEnterWithCoin(collider, coin);

    // Each coin adds one currency to both the run counter and the mission controller. The coin's
    // own audio source plays, with its last argument taken from
    // audioSourcesStates.coin.Update(0.02).
    coin.Destroy();

    this.controller.counter.OnCurrency(1);

    this.controller.controllers.mission.OnCurrency(1);

    Sound.Play(coin.audioSources.coin, 1, this.audioSourcesStates.coin.Update(0.02));
}

protected override void OnTriggerExitWithCoin(Collider collider, Coin coin)
{
    base.OnTriggerExitWithCoin(collider, coin);
}

protected override void OnTriggerEnterWithPlate(Collider collider, Plate plate)
{
    base.OnTriggerEnterWithPlate(collider, plate);

    // A landing takes the plate's speed and cancels any remaining trampoline pull.
    this.speed = plate.GetSpeed();

    this.trampoline = 0.0;

    this.OnGround(true);

    // Stops the tweens on every created plate whose index matches the landed plate, including the
    // landed plate itself.
    foreach (Plate cell in this.controller.elements.plate.GetElements())
    {
		if (cell.states.create && cell.GetIndex() == plate.GetIndex())
		{
            cell.StopTweens(false);
		}
    }

    this.controller.counter.OnTimeFinish();

	// A perfect landing needs the ball's X to be strictly within 1 unit of the plate centre. For
	// example, a plate at x 5 accepts 4.0 < x < 6.0; any other position reports a normal landing
	// to the plate.
	if (this.transform.position.x > plate.transform.position.x - 1.0)
	{
		if (this.transform.position.x < plate.transform.position.x + 1.0)
		{
			plate.OnLand(true);

            this.controller.screens.game.OnPerfect();

		    // A perfect landing scores 100 times the squared streak index, so index 3 scores 900
		    // and index 0 scores nothing.
		    this.controller.counter.OnScore((int)(100.0*Math.Pow(this.controller.controllers.streak.GetIndex(),2.0)));

            // The third argument rises by 0.2 per streak step above 1, so index 1 gives 1.0 and
            // index 3 gives 1.4.
            Sound.Play(this.audioSources.streak, 0.3, 1.0 + 0.2 * (this.controller.controllers.streak.GetIndex() - 1));
		}
		else
		{
			plate.OnLand(false);
		}
	}
    else
    {
        plate.OnLand(false);
    }

    // Runs after plate.OnLand and reads the streak index again for the camera flash, particles and
    // trails.
    this.OnLand();

	// The empty branch covers landings inside the plate width, taken as 6 times its X scale less
	// 0.1 on each side. For example, scale 1 at x 0 keeps -2.9 < x < 2.9. Outside that band the
	// ball gets a small upward Y velocity of 10.
	if (this.transform.position.x > plate.transform.position.x + 0.1 - 6.0*Node_Scale.GetScaleX(plate) / 2.0 && this.transform.position.x < plate.transform.position.x - 0.1 + 6.0*Node_Scale.GetScaleX(plate) / 2.0)
	{
	}
	else
	{
			Node_Physics.SetVelocityY(this, 10.0);
	}

    Sound.Play(this.audioSources.plate, -1, -1);
}

protected override void OnTriggerExitWithPlate(Collider collider, Plate plate)
{
    base.OnTriggerExitWithPlate(collider, plate);

    this.OnGround(false);
}

protected override void OnTriggerEnterWithSpringboard(Collider collider, Springboard springboard)
{
    base.OnTriggerEnterWithSpringboard(collider, springboard);

    this.OnGround(false);

	// The boost flag, set by a boost pad and cleared on the ground, is worth 10 extra speed here.
	if (this.boost)
	{
		this.speed += 10.0;
	}

    // Turns speed into lift by adding speed squared over 100 to Y velocity, so speed 40 adds 16.
    // Speed is then zeroed and springboard set to 1, so UpdateGame supplies the forward motion
    // instead.
    Node_Physics.SetVelocity(this, Node_Physics.GetVelocityX(this), Node_Physics.GetVelocityY(this) + Math.Pow(this.speed, 2.0) / 100.0, Node_Physics.GetVelocityZ(this));

    this.springboard = 1.0;

    this.speed = 0.0;

	// Skips the springboard field-of-view pulse, which widens to 70 and eases back to 60, while a
	// boost camera tween is running.
	if (this.controller.cameras.main.GetTween("animation.boost") == null)
	{
	    this.controller.cameras.main.Sequence(Tweener_Camera.Field(this.controller.cameras.main, 0.3, 70.0).SetEase(Ease.InSine), Tweener_Camera.Field(this.controller.cameras.main, 2.0, 60.0).SetEase(Ease.InOutSine), Tweener_Misc.Name(this.controller.cameras.main, "animation.springboard"));
	}

	// Starts the airborne timer that the next plate or trampoline contact finishes.
	this.controller.counter.OnTimeStart();

    this.controller.controllers.mission.OnJump(1);

    Sound.Play(this.audioSources.springboard, -1, -1);
}

protected override void OnTriggerEnterWithBoost(Collider collider, Boost boost)
{
    base.OnTriggerEnterWithBoost(collider, boost);

    // A boost adds 20 speed and replaces any running camera tween with a wider pulse to 80 that
    // eases back to 60 over 5 seconds.
    this.speed += 20.0;

    this.boost = true;

	this.controller.cameras.main.StopTween("animation.boost");

	this.controller.cameras.main.StopTween("animation.springboard");

    this.controller.cameras.main.Sequence(Tweener_Camera.Field(this.controller.cameras.main, 0.3, 80.0).SetEase(Ease.InSine), Tweener_Camera.Field(this.controller.cameras.main, 5.0, 60.0).SetEase(Ease.InOutSine), Tweener_Misc.Name(this.controller.cameras.main, "animation.boost"));

    this.controller.controllers.mission.OnBoost(1);

    Sound.Play(this.audioSources.boost, -1, -1);
}

protected override void OnTriggerExitWithSpringboard(Collider collider, Springboard springboard)
{
    base.OnTriggerExitWithSpringboard(collider, springboard);
}

protected override void OnTriggerExitWithBoost(Collider collider, Boost boost)
{
    base.OnTriggerExitWithBoost(collider, boost);
}

protected override void OnTriggerStayWithBoost(Collider collider, Boost boost)
{
    base.OnTriggerStayWithBoost(collider, boost);
}

protected virtual void OnLand()
{
	// The camera colour is read before the flash, so each flash tweens back to the colour the
	// camera had.
	Color color = Node_Color.GetColor(this.controller.cameras.main);

	switch (this.controller.controllers.streak.GetIndex())
	{
	    // At streak index 0 the shader streak fades out over 0.5 seconds if it was showing.
	    case 0:
			if (this.streak > 0)
			{
				DOTween.To((value)=>{ this.streak = value; }, 1.0f, 0.0f, 0.5f);
			}
	    break;

	    // Indices 1 and 2 flash the camera dark grey. Index 3 and above flash it orange and fade
	    // the shader streak in.
	    case 1:
	    case 2:
		    this.controller.cameras.main.StopTween("animation.color");

	        Node_Color.SetColor(this.controller.cameras.main, 0.1, 0.1, 0.1, 1.0);

	        this.controller.cameras.main.Sequence(Tweener_Color.Color(this.controller.cameras.main, 0.1, color));
	    break;
	    default:
			if (this.streak <= 0)
			{
				DOTween.To((value)=>{ this.streak = value; }, 0.0f, 1.0f, 0.5f);
			}

		    this.controller.cameras.main.StopTween("animation.color");

	        Node_Color.SetColor(this.controller.cameras.main, 1.0, 0.5, 0.0, 1.0);

	        this.controller.cameras.main.Sequence(Tweener_Color.Color(this.controller.cameras.main, 0.1, color));

	    break;
	}

// Sets particles and sound by streak index. Index 0 stops both particle systems and fades the loop
// sound out before stopping it. Index 2 starts the first system. Index 3 swaps to the second
// system and starts the start and loop sounds. Other indices change nothing here.
switch (this.controller.controllers.streak.GetIndex())
 {
	    case 0:

			this.streakAnimation1.GetComponent<ParticleSystem>().Stop();

			this.streakAnimation2.GetComponent<ParticleSystem>().Stop();

			if (this.audioSources.streakAnimationLoop.isPlaying)
			{
			    Sound.Fade(this.audioSources.streakAnimationLoop, 0.5, 1.0, 0.0, (AudioSource source)=>
			    {
			    	source.Stop();
			    });
			}

		break;
	    case 1:

		break;
	    case 2:

			this.streakAnimation1.GetComponent<ParticleSystem>().Play();

		break;
	    case 3:

			this.streakAnimation1.GetComponent<ParticleSystem>().Stop();

			this.streakAnimation2.GetComponent<ParticleSystem>().Play();

            Sound.Play(this.audioSources.streakAnimationStart, -1, -1);

            Sound.Play(this.audioSources.streakAnimationLoop, 1, -1);

		break;
	}

// Trails are recreated and cleared when the streak resets to 0, and destroyed at index 2.
switch (this.controller.controllers.streak.GetIndex())
 {
	    case 0:
            if (this.trail1.states.create == false)
			{
                Node_Trail.ClearTrail(this.trail1.Create());
			}
            if (this.trail2.states.create == false)
			{
                Node_Trail.ClearTrail(this.trail2.Create());
			}
		break;

	    case 2:
            this.trail1.Destroy();
            this.trail2.Destroy();
		break;
    }
}

/// <summary>
/// Records ground contact. Touching the ground clears boost, vibrates and starts the ground
/// effects; leaving it stops the decoration loop.
/// </summary>
protected virtual void OnGround(bool ground)
{
	this.ground = ground;

	if (this.ground)
	{
	    this.boost = false;

		Vibration.Vibrate(Vibration.Style.WEIGHT);

		// The decoration is restarted only when it is not already live. It scales from 0.2 to 2
		// and fades to 0.1 over 0.13 seconds, then destroys itself.
		if (this.decoration.states.create == false)
		{
		    this.decoration.Create();

	        Node_Scale.SetScale(this.decoration, 0.2);

	        Node_Color.SetFade(this.decoration, 1.0);

		    this.decoration.
		    Spawn(
		        this.decoration.Sequence(Tweener_Scale.Scale(this.decoration, 0.13, 2.0)),
		        this.decoration.Sequence(Tweener_Color.Fade(this.decoration, 0.13, 0.1), Tweener_Misc.Finish(this.decoration, ()=>{this.decoration.Destroy();}))
		    );
		}

	    // The sequence is named "animation" so that leaving the ground can stop it. After each
	    // 0.05 delay it spawns a CharacterDecoration3 under content, and it uses
	    // Tweener_Misc.Loops.
	    this.Sequence
	    (
	        Tweener_Delay.Delay(this, 0.05),
	        Tweener_Misc.Finish(this, ()=>
	        {
			    CharacterDecoration3 decoration = (CharacterDecoration3)this.controller.elements.characterDecoration3.Create();

			    double distance = 10.0;

			    // The direction points down, tilted at random by up to 0.25 either way in X.
			    Vector3 orientation = new Vector3(Math.Random(-0.25, 0.25), -1.0f, 0.0f);

			    Node_Misc.SetParent(decoration, this.content, false);

				decoration.element.StopTweens(false);

			    Node_Scale.SetScale(decoration.element, 0.5, Math.Random(1.0, 3.0), 1.0);

			    Node_Position.SetPosition(decoration.element, 0.0, 0.0, 0.5);

			    // Turns the piece to face its direction. Straight down (0, -1) gives an atan2 of
			    // -90 degrees, plus 90, so 0.
			    Node_Rotation.SetRotation(decoration.element, 0.0, 0.0, Math.Rad2Deg(Math.Atan2(orientation.y, orientation.x)) + 90.0);

			    // Each piece travels 10 units along its direction in 1 second and is then
			    // destroyed.
			    decoration.element.Sequence
			    (
			        Tweener_Move.MoveBy(decoration.element, 1.0, distance*orientation.x, distance*orientation.y, distance*orientation.z),
			        Tweener_Misc.Finish(decoration.element, ()=>{ decoration.Destroy(); })
			    );
	        }),
	        Tweener_Misc.Name(this, "animation"),
	        Tweener_Misc.Loops(this)
	    );

		// Running camera pulses are sped up tenfold so they finish quickly once the ball is
		// grounded.
		if (this.controller.cameras.main.GetTween("animation.boost") != null)
		{
		    this.controller.cameras.main.GetTween("animation.boost").timeScale = 10.0f;
		}
		if (this.controller.cameras.main.GetTween("animation.springboard") != null)
		{
		    this.controller.cameras.main.GetTween("animation.springboard").timeScale = 10.0f;
		}
	}
	else
	{
        this.StopTween("animation");
	}
}

#endregion

#region State

public virtual void OnMenu()
{
}

public virtual void OnPrepare()
{
    Create();

    // The ball is shown with physics off until OnGame turns simulation on.
    Node_Physics.SetSimulate(this, false);
}

public virtual void OnGame()
{
	Create();

    Node_Physics.SetSimulate(this, true);

    this.speed = this.speedStart;

	this.rotation = 20.0;

	// Half a second into the run, a screenshot is taken into shareRenderTexture. The callbacks
	// point the main camera at that texture, render once, then detach it.
	this.Sequence(Tweener_Delay.Delay(this, 0.5), Tweener_Misc.Finish(this, ()=>
	{
		Media.MakeScreenshot(this.controller.shareRenderTexture, ()=>
		{
			Node_Camera.SetRenderTexture(this.controller.cameras.main, this.controller.shareRenderTexture);
		}
		, ()=>
		{
			this.controller.cameras.main.GetComponent<Camera>().Render();
		}, ()=>
		{
			Node_Camera.SetRenderTexture(this.controller.cameras.main, null);
		}, 0.0f, 0.0f);
	}));

    this.controller.cameras.main.Sequence(Tweener_Camera.Field(this.controller.cameras.main, 1.5, 60.0).SetEase(Ease.OutSine));
}

public virtual void OnFinish()
{
}

public virtual void OnRevive()
{
}

public virtual void OnStore()
{
}

public virtual void OnRent()
{
}

public virtual void OnMore()
{
}

public virtual void OnWheel()
{
}

public virtual void OnCapture()
{
}

public virtual void OnPromotion()
{
}

public virtual void OnLose()
{
    // Shrinks the ball to 0 over 1 second, then destroys it.
    this.Sequence(Tweener_Scale.Scale(this, 1.0, 0.0), Tweener_Misc.Finish(this, ()=>{ this.Destroy(); }));
}

public virtual bool GetBoost()
{
	return this.boost;
}

#endregion

#region Updates

protected virtual void UpdateTexture()
{
    // The texture path is the Balls folder plus the environment's ball index.
    Node_Misc.SetTexture(this, "Balls/" + this.controller.environment.index.ball);
}

public virtual void UpdateMenu()
{
}

public virtual void UpdatePrepare()
{
}

public virtual void UpdateGame()
{
    // Velocity is rebuilt on each call. X is kept; Y gets a springboard term of up to -0.01 and a
    // trampoline pull of up to -10; Z is speed plus up to 80 from springboard. Right after a
    // springboard, speed 0 and springboard 1 give a Z of 80.
    Node_Physics.SetVelocity(this, Node_Physics.GetVelocityX(this), Node_Physics.GetVelocityY(this) + Math.Lerp(0.0, -0.01, this.springboard)  - Math.Lerp(0.0, 10.0, this.trampoline), this.speed + Math.Lerp(0.0, 80.0, this.springboard));

    this.springboard -= 0.01;

    this.trampoline -= 0.02;

	// On the ground the spin is half the Z velocity. In the air, speed decays toward speedMin
	// instead.
	if (this.ground)
	{
        this.rotation = Node_Physics.GetVelocityZ(this) / 2.0;
	}
	else
	{
        this.speed = Math.Max(this.speedMin, this.speed - this.speedDecreaseFactor);
	}

    // Both limits start at the ball's own height. With no nearby plate their mean equals that
    // height, so no loss is triggered.
    float min1 =     this.transform.position.y;

    float min2 =     this.transform.position.y;

    foreach (Plate plate in this.controller.elements.plate.GetElements())
    {
		if (plate.states.create)
		{
            // A plate the ball has passed by less than 12 units on Z sets min1. Otherwise a plate
            // within 12 units either side sets min2. Each limit sits 60 below its plate, and a
            // later matching plate overwrites an earlier one.
            if (this.transform.position.z > plate.transform.position.z)
            {
                if (this.transform.position.z < plate.transform.position.z + 12.0f)
                {
                    min1 = plate.transform.position.y - 60.0f;

                    continue;
                }
            }

            if (this.transform.position.z > plate.transform.position.z - 12.0f)
            {
                if (this.transform.position.z < plate.transform.position.z + 12.0f)
                {
                    min2 = plate.transform.position.y - 60.0f;
                }
            }
    	}
    }

    // The loss line is the mean of the two limits. For example, a plate at y 0 sets min1 to -60;
    // with no min2 plate the line is (-60 + y) / 2, which the ball drops below only once y < -60.
    float max = (min1 + min2) / 2.0f;

	if (this.transform.position.y < max)
	{
        this.controller.ChangeState(Controller.State.LOSE);
	}
	else
	{
        // A ball within 3 units of a trampoline on Z and more than 40 below it also loses.
        foreach (Trampoline trampoline in this.controller.elements.trampoline.GetElements())
        {
            if (trampoline.states.create)
            {
    			if (this.transform.position.z > trampoline.transform.position.z - 3.0f)
					{
		                if (this.transform.position.z < trampoline.transform.position.z + 3.0f)
						{
			                if (this.transform.position.y < trampoline.transform.position.y - 40.0f)
					        {
			                    this.controller.ChangeState(Controller.State.LOSE);
			                }
			            }
			        }
            }
        }
	}
}

public virtual void UpdateFinish()
{
}

public virtual void UpdateRevive()
{
}

public virtual void UpdateStore()
{
}

public virtual void UpdateRent()
{
}

public virtual void UpdateMore()
{
}

public virtual void UpdateWheel()
{
}

public virtual void UpdateCapture()
{
}

public virtual void UpdatePromotion()
{
}

protected virtual void UpdateRotation()
{
    // Spins the ball about the world X axis through its centre by the current rotation in degrees,
    // never backwards, then lets rotation decay.
    this.transform.RotateAround(this.transform.position, new Vector3(1.0f, 0.0f, 0.0f), (float)Math.Max(0.0, this.rotation));

    this.rotation -= this.rotationDecreaseFactor;
}

protected virtual void UpdateContent()
{
    // The content node copies the ball's position but not its rotation.
    Node_Position.SetPosition(this.content, this.transform.position.x, this.transform.position.y, this.transform.position.z);
}

protected override void Update()
{
    base.Update();

    // The streak shader value is pushed every frame, even while paused. Spin and content follow
    // only when not paused.
    this.GetComponents().meshRenderer.material.SetFloat("_Streak", this.streak);

	if (this.pause.state == false)
	{
	    this.UpdateRotation();

        this.UpdateContent();
	}
}

#endregion

}

}
