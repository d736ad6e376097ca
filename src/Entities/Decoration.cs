/*
 * Scenery element, parented under the environment and tinted every frame with the environment's
 * background colour.
 */
using UnityEngine;

namespace Melvero.Application.Entities
{

public class Decoration : Element
{

#region Declarations

[HeaderAttribute("Decoration references")]
public Node element;

#endregion

#region Callbacks

protected override void OnCreate()
{
    base.OnCreate();

    Node_Misc.SetParent(this, this.controller.environment.parent, false);

	// When Math.Probably(20) is true, the upper bound of the random height is itself drawn from
	// 0.05 to 0.07; otherwise it is 0.02. The lower bound is always -0.01.
	Node_Position.SetPosition(this.element.Create(), 0.0, Math.Random(-0.01, Math.Probably(20) ? Math.Random(0.05, 0.07) : 0.02), 0.0);
}

protected override void OnDestroy()
{
    base.OnDestroy();
}

#endregion

#region Updates

protected override void UpdateColor()
{
	Node_Color.SetColor(this.element, this.controller.environment.GetBackgroundColor());
}

#endregion

}
}
