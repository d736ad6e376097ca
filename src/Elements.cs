/*
 * Groups the scene's object pools behind one component, so a caller can clear, pause or resume
 * them with a single call. Each pool is a public field set in the Unity inspector. Each of the
 * three methods passes the same call to the pools it lists, in a fixed order.
 */
using UnityEngine;

namespace Melvero.Application
{

public class Elements : MonoBehaviour
{

#region Declarations

[HeaderAttribute("Elements references")]
public Pool decoration1;

public Pool decoration2;

public Pool decoration3;

public Pool decoration4;

public Pool plate;

public Pool boost;

public Pool coin;

public Pool trampoline;

public Pool characterDecoration1;

public Pool characterDecoration2;

public Pool characterDecoration3;

public Pool currency;

public Pool wheelParticle;

#endregion

#region Callbacks

/// <summary>
/// Calls Clear on each listed pool in field order. Because the method is virtual, a subclass can
/// extend it.
/// </summary>
public virtual void Clear()
{
	this.decoration1.Clear();

	this.decoration2.Clear();

	this.decoration3.Clear();

	this.decoration4.Clear();

	this.plate.Clear();

	this.boost.Clear();

	this.coin.Clear();

	this.trampoline.Clear();

	this.characterDecoration1.Clear();

	this.characterDecoration2.Clear();

    this.characterDecoration3.Clear();

    this.wheelParticle.Clear();
}

/// <summary>
/// Pause and Resume walk the same pools as Clear. A pool added to one of the three methods has to
/// be added to the other two to keep them in step.
/// </summary>
public virtual void Pause()
{
	this.decoration1.Pause();

	this.decoration2.Pause();

	this.decoration3.Pause();

	this.decoration4.Pause();

	this.plate.Pause();

	this.boost.Pause();

	this.coin.Pause();

	this.trampoline.Pause();

	this.characterDecoration1.Pause();

	this.characterDecoration2.Pause();

	this.characterDecoration3.Pause();

    this.wheelParticle.Pause();
}

public virtual void Resume()
{
	this.decoration1.Resume();

	this.decoration2.Resume();

	this.decoration3.Resume();

	this.decoration4.Resume();

	this.plate.Resume();

	this.boost.Resume();

	this.coin.Resume();

	this.trampoline.Resume();

	this.characterDecoration1.Resume();

	this.characterDecoration2.Resume();

	this.characterDecoration3.Resume();

    this.wheelParticle.Resume();
}

#endregion

}

}
