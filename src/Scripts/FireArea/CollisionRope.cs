using UnityEngine;

public class CollisionRope : MonoBehaviour
{
    public FireAble FA;

    public int value;
    
    private void OnCollisionEnter(Collision collision)
    {                        
        CollisionRope other = collision.transform.GetComponent<CollisionRope>();
        UnityEngine.RigidbodyConstraints test = UnityEngine.RigidbodyConstraints.FreezePositionX | UnityEngine.RigidbodyConstraints.FreezePositionY;

        if (collision.transform.GetComponent<FireBall>() || (other && (other.FA.isInFire & other.value) != 0 && other.FA != FA ))
        {
            FA.isInFire |= value;                                                            
        }

    }

  
}
