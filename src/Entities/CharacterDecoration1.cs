/*
 * Pooled decoration that keeps its own colour, because its empty UpdateColor skips Element's
 * per-frame recolouring.
 */
using UnityEngine;

namespace Melvero.Application.Entities
{

public class CharacterDecoration1 : Element
{

#region Callbacks

protected override void OnCreate()
{
    base.OnCreate();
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
