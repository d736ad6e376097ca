/*
 * Base for the game's elements. It turns Unity collision and trigger messages into typed hooks
 * chosen by the other object's tag, recolours itself every frame, and removes itself once it is
 * far behind the character during play. Subclasses override only the hooks they need. The base
 * hooks are empty, so calling base from an override does nothing extra. Character builds all of
 * its gameplay reactions on this dispatch.
 */
using UnityEngine;

namespace Melvero.Application.Entities
{

public class Element : Entity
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

/// <summary>
/// Empty overrides keep the base classes' visibility handling from running for elements.
/// </summary>
protected override void OnBecameInvisible()
{
}

protected override void OnBecameVisible()
{
}

#endregion

#region Collisions and Triggers

/// <summary>
/// Looks up the component that matches the tag; for example, "PLATE" passes the Plate on that
/// object. Other tags are ignored. An object that carries a tag but lacks the matching component
/// reaches the hook as null.
/// </summary>
protected virtual void OnCollisionEnter(Collision collision)
{
    switch (collision.gameObject.tag)
    {
    case "CHARACTER":
        this.OnCollisionEnterWithCharacter(collision, collision.gameObject.GetComponent<Character>());
        break;

    case "PLATE":
        this.OnCollisionEnterWithPlate(collision, collision.gameObject.GetComponent<Plate>());
        break;

    case "SPRINGBOARD":
        this.OnCollisionEnterWithSpringboard(collision, collision.gameObject.GetComponent<Springboard>());
        break;

    case "TRAMPOLINE":
        this.OnCollisionEnterWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>());
        break;
    }
}

/// <summary>
/// Exit handling mirrors enter handling for the same four tags.
/// </summary>
protected virtual void OnCollisionExit(Collision collision)
{
    switch (collision.gameObject.tag)
    {
    case "CHARACTER":
        this.OnCollisionExitWithCharacter(collision, collision.gameObject.GetComponent<Character>());
        break;

    case "PLATE":
        this.OnCollisionExitWithPlate(collision, collision.gameObject.GetComponent<Plate>());
        break;

    case "SPRINGBOARD":
        this.OnCollisionExitWithSpringboard(collision, collision.gameObject.GetComponent<Springboard>());
        break;

    case "TRAMPOLINE":
        this.OnCollisionExitWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>());
        break;
    }
}


/// <summary>
/// Plates are the only collision that gets a stay hook.
/// </summary>
protected virtual void OnCollisionStay(Collision collision)
{
    switch (collision.gameObject.tag)
    {
    case "PLATE":
        this.OnCollisionStayWithPlate(collision, collision.gameObject.GetComponent<Plate>());
        break;
    }
}


/// <summary>
/// Trigger tags differ from collision tags: CHARACTER is absent, and BOOST and COIN are added.
/// </summary>
protected virtual void OnTriggerEnter(Collider collider)
{
    switch (collider.gameObject.tag)
    {
    case "PLATE":
        this.OnTriggerEnterWithPlate(collider, collider.gameObject.GetComponent<Plate>());
        break;

    case "SPRINGBOARD":
        this.OnTriggerEnterWithSpringboard(collider, collider.gameObject.GetComponent<Springboard>());
        break;

    case "TRAMPOLINE":
        this.OnTriggerEnterWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>());
        break;

    case "BOOST":
        this.OnTriggerEnterWithBoost(collider, collider.gameObject.GetComponent<Boost>());
        break;

    case "COIN":
        this.OnTriggerEnterWithCoin(collider, collider.gameObject.GetComponent<Coin>());
        break;
    }
}

protected virtual void OnTriggerExit(Collider collider)
{
    switch (collider.gameObject.tag)
    {
    case "PLATE":
        this.OnTriggerExitWithPlate(collider, collider.gameObject.GetComponent<Plate>());
        break;

    case "SPRINGBOARD":
        this.OnTriggerExitWithSpringboard(collider, collider.gameObject.GetComponent<Springboard>());
        break;

    case "TRAMPOLINE":
        this.OnTriggerExitWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>());
        break;

    case "BOOST":
        this.OnTriggerExitWithBoost(collider, collider.gameObject.GetComponent<Boost>());
        break;

    case "COIN":
        this.OnTriggerExitWithCoin(collider, collider.gameObject.GetComponent<Coin>());
        break;
    }
}

/// <summary>
/// Boost pads are the only trigger that gets a stay hook.
/// </summary>
protected virtual void OnTriggerStay(Collider collider)
{
    switch (collider.gameObject.tag)
    {
    case "BOOST":
        this.OnTriggerStayWithBoost(collider, collider.gameObject.GetComponent<Boost>());
        break;
    }
}

/// <summary>
/// The default hooks do nothing, so an element reacts to a contact only by overriding the matching
/// hook.
/// </summary>
protected virtual void OnTriggerStayWithBoost(Collider collider, Boost boost)
{
}

protected virtual void OnTriggerEnterWithPlate(Collider collider, Plate plate)
{
}

protected virtual void OnTriggerEnterWithSpringboard(Collider collider, Springboard springboard)
{
}

protected virtual void OnTriggerEnterWithTrampoline(Collider collider, Trampoline trampoline)
{
}

protected virtual void OnTriggerEnterWithBoost(Collider collider, Boost boost)
{
}

protected virtual void OnTriggerEnterWithCoin(Collider collider, Coin coin)
{
}

protected virtual void OnTriggerExitWithPlate(Collider collider, Plate plate)
{
}

protected virtual void OnTriggerExitWithSpringboard(Collider collider, Springboard springboard)
{
}

protected virtual void OnTriggerExitWithTrampoline(Collider collider, Trampoline trampoline)
{
}

protected virtual void OnTriggerExitWithBoost(Collider collider, Boost boost)
{
}

protected virtual void OnTriggerExitWithCoin(Collider collider, Coin coin)
{
}

protected virtual void OnCollisionStayWithPlate(Collision collision, Plate plate)
{
}

protected virtual void OnCollisionEnterWithCharacter(Collision collision, Character character)
{
}

protected virtual void OnCollisionEnterWithPlate(Collision collision, Plate plate)
{
}

protected virtual void OnCollisionEnterWithSpringboard(Collision collision, Springboard springboard)
{
}

protected virtual void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline)
{
}

protected virtual void OnCollisionExitWithCharacter(Collision collision, Character character)
{
}

protected virtual void OnCollisionExitWithPlate(Collision collision, Plate plate)
{
}

protected virtual void OnCollisionExitWithSpringboard(Collision collision, Springboard springboard)
{
}

protected virtual void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline)
{
}

#endregion

#region Updates

/// <summary>
/// By default the element copies the colour of the controller's control node every frame.
/// Subclasses that keep their own colour override this with an empty body.
/// </summary>
protected virtual void UpdateColor()
{
    Node_Color.SetColor(this, Node_Color.GetColor(this.controller.control));
}

protected override void Update()
{
    base.Update();

    this.UpdateColor();

	// Culling runs only in the GAME state. An element more than 100 units behind the character on
	// Z is removed, so a character at z 250 removes anything below 150.
	switch (this.controller.state)
	{
		case Controller.State.GAME:
			if (this.transform.position.z < this.controller.character.transform.position.z - 100.0f)
			{
				// Direct child Nodes are destroyed before the element itself. Children without a
				// Node component are skipped.
				foreach (Transform transform in this.transform)
				{
		            Node node = transform.GetComponent<Node>();

		            if (node != null)
		            {
						node.Destroy();
					}
				}

		        this.Destroy();
			}
			break;
	}
}

#endregion

}

}
