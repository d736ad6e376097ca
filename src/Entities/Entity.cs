/*
 * Base node that gives each entity a Controller reference for reaching game-wide state.
 */
using UnityEngine;

namespace Melvero.Application.Entities
{

public class Entity : Node
{

#region Declarations

[HeaderAttribute("Entity references")]
public Controller controller;

#endregion

}

}
