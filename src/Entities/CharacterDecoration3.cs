/*
 * Pooled decoration that Character spawns repeatedly while on the ground. Character places and
 * moves its child node, element, then destroys the decoration when that motion ends.
 */
using UnityEngine;

namespace Melvero.Application.Entities
{

public class CharacterDecoration3 : Element
{

#region Declarations

[HeaderAttribute("CharacterDecoration3 references")]
public Node element;

#endregion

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
