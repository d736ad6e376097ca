/*
 * Element type for boost pads, which Character detects by the BOOST tag.
 */
using UnityEngine;

namespace Melvero.Application.Entities
{


public class Boost : Element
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

}
}
