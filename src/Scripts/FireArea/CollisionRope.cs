/*
 * Spreads fire along rope segments by setting bits in the isInFire mask of FA. This segment's
 * value bit is set when it is hit by a FireBall. It is also set when it is hit by a segment with a
 * different FA whose own value bit is already lit.
 */
using UnityEngine;

public class CollisionRope : MonoBehaviour
{
    public FireAble FA;

    public int value;
    
    private void OnCollisionEnter(Collision collision)
    {                        
        CollisionRope other = collision.transform.GetComponent<CollisionRope>();

        if (collision.transform.GetComponent<FireBall>() || (other && (other.FA.isInFire & other.value) != 0 && other.FA != FA ))
        {
            // OR keeps the bits already set. For example, isInFire 1 with value 4 becomes 5.
            FA.isInFire |= value;                                                            
        }

    }

  
}
