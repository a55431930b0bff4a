/*
 * Turns a 2D object's collisions and trigger entries into callbacks, using predicates supplied by
 * the owner to classify colliders. Confirmation and pouring each fire at most once per instance,
 * and pouring destroys the object.
 */
using System;
using DTools;
using UnityEngine;

public class Floater : MonoBehaviour
{
    public Func<Collider2D, bool> isGlassCollider;
    
    public Func<Collider2D, bool> isInsideCollider;
    public Func<Collider2D, bool> isOutsideCollider;
    
    public Action<float> onDryGlassContact;
    public Action onConfirmed;
    public Action<bool> onPoured;

    private bool everConfirmed;
    private bool everPoured;
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The predicate is called without a null check, so it must be assigned before any
        // collision occurs.
        if (isGlassCollider(collision.collider))
        {
            // Passes the squared relative speed, so a velocity of (3, 4) reports 25 rather than 5.
            onDryGlassContact?.Invoke(collision.relativeVelocity.sqrMagnitude);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!everConfirmed && isInsideCollider(other))
        {
            everConfirmed = true;
            onConfirmed?.Invoke();
        }
        
        if(!everPoured && isOutsideCollider(other))
        {
            everPoured = true;
            onPoured?.Invoke(everConfirmed);
            Destroy(this.gameObject);
        }
    }
}
