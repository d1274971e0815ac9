/*
 * Sends a collision message naming the entity at the root of each touched collider, with this
 * dispatcher's entity second; Setup must supply that entity before contacts occur.
 */
using UnityEngine;

public class Collision2DDispatcher : MonoBehaviour
{
  private Entity _entity;

  public void Setup(Entity entity)
  {
    _entity = entity;
  }

  private void OnCollisionEnter2D(Collision2D collision)
  {
    var other = collision.collider;
    if (other != null)
    {
      Entity otherEntity = other.transform.root.GetComponent<Entity>();
      if (otherEntity != null)
      {
        Message.Send(new MessageEntityCollision(otherEntity, _entity));
      }
    }
  }
}
