/*
 * Collectible coin that bobs in place and holds the audio source Character plays when collecting
 * it.
 */
using DG.Tweening;
using UnityEngine;

namespace Melvero.Application.Entities
{
public class Coin : Element
{

#region Declarations

[System.Serializable]
public struct AudioSources
{
	public AudioSource coin;
}


[HeaderAttribute("Audio sources references")]
public AudioSources audioSources;

#endregion

#region Callbacks

protected override void OnCreate()
{
    base.OnCreate();

    // The sequence moves up 0.4 units over 0.5 seconds and back down 0.4, eased in and out, with
    // Tweener_Misc.Loops applied to keep the bob going.
    this.Spawn
	(
        this.Sequence(Tweener_Move.MoveBy(this, 0.5, 0.0, 0.4, 0.0).SetEase(Ease.InOutSine), Tweener_Move.MoveBy(this, 0.5, 0.0, -0.4, 0.0).SetEase(Ease.InOutSine), Tweener_Misc.Loops(this))
    );
}

protected override void OnDestroy()
{
    base.OnDestroy();
}

#endregion

#region Updates

protected override void UpdateColor()
{
}

#endregion

}
}
