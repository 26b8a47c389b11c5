/*
 * Spreads fire along a chain of jointed pieces. Start numbers each ConfigurableJoint child and
 * gives piece i a CollisionRope whose value is 2 to the power i. It also collects each piece's
 * particle system. isInFire is a bitmask of burning pieces, and every timeForSpread seconds
 * SpreadFire lights the neighbours of each set bit and pushes the old mask onto history. Each
 * frame the last history mask decides which flames show, and a newly shown flame destroys itself
 * and its piece after timeBeforeDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FireAble : MonoBehaviour {

  

    List<ParticleSystem> FireParticle;

    List<ConfigurableJoint> morceaux;

    [SerializeField]
    float timeForSpread = 2f;
    [SerializeField]
    float timeBeforeDestroy = 3f;
    float time = 0;

    public List<int> history;
    public int isInFire;

    // Start is called before the first frame update
    void Start()
    {
       
        
        morceaux = new List<ConfigurableJoint>(transform.GetComponentsInChildren<ConfigurableJoint>());
        FireParticle = new List<ParticleSystem>();

      

        for(int i = 0; i < morceaux.Count ; i++)
        {
            morceaux[i].gameObject.AddComponent<CollisionRope>().FA = this;
            // Bit i stands for piece i, in the order GetComponentsInChildren returns the joints.
            morceaux[i].gameObject.GetComponent<CollisionRope>().value = (int)Mathf.Pow(2, i);
            FireParticle.Add(morceaux[i].GetComponentInChildren<ParticleSystem>(true));
        }
      
    }

    void Update ()
    {

        time += Time.deltaTime;

		if (isInFire > 0 && time >= timeForSpread)
        {
          
            SpreadFire();

            time = 0;
        }

        if (isInFire > 0)
        {




            // Reads the last history entry, so history must hold at least one mask while isInFire
            // is above zero; reversing the binary digits puts bit i at index i.
            char[] letters = System.Convert.ToString(history[history.Count-1],2).ToCharArray();
            System.Array.Reverse(letters);

            for (int i = 0; i < letters.Length; i++)
            {
                // Destroyed particles compare equal to null in Unity, so they are skipped.
                if (FireParticle[i] != null)
                {
                    if (letters[i] == '1')
                    {
                      
                       
                        if (!FireParticle[i].gameObject.activeSelf)
                        {
                          
                            FireParticle[i].gameObject.SetActive(true);
                            Destroy(FireParticle[i].gameObject, timeBeforeDestroy);
                            Destroy(morceaux[i].gameObject, timeBeforeDestroy);
                        }
                    }
                    else
                    {
                        FireParticle[i].gameObject.SetActive(false);
                    }

                }

            }



        }

    }

    void SpreadFire()
    {
        int newIsInFire = 0;
        string binary = System.Convert.ToString(isInFire, 2);

        char[] bits = binary.ToCharArray();
        System.Array.Reverse(bits);

        string reversedBinary = new string(bits);




        // Pads with zeros up to the piece count so every piece has a digit.
        string complement = new string(Enumerable.Repeat('0', morceaux.Count- reversedBinary.Length ).ToArray());

            reversedBinary = reversedBinary.Insert(reversedBinary.Length, complement);

        char[] burning = reversedBinary.ToCharArray();
        char[] predict = new char[burning.Length];

        // Example with five pieces and isInFire 4: the padded digits "00100" mark pieces 1, 2 and
        // 3, so the new mask is 2 + 4 + 8 = 14 and history gains 4.
        for (int i = 0; i < burning.Length; i++)
        {
            if (burning[i] == '1')
            {
                if(i -1 >=0)
                predict[i - 1] = '1';

                if(i + 1 < burning.Length)
                predict[i + 1] = '1';

                predict[i] = '1';
            }
        }

        for(int i = 0; i < predict.Length; i++)
        {
            newIsInFire += predict[i] == '1' ? (int)Mathf.Pow(2, i) : 0;
        }
        history.Add(isInFire);
        isInFire = newIsInFire;
    }
}
