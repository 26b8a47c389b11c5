using UnityEngine;

[System.Serializable]
public class JumpStep
{
    [SerializeField]
    private float time;
    [SerializeField]
    private float force;

    public float Time
    {
        get { return time; }
    }

    public float Force
    {
        get { return force; }
    }

    // Retourne le pas ayant le plus grand parametre "time" inferieur ou egal a _time
    public static JumpStep GetStep(JumpStep[] _jumpSteps, float _time)
    {
        // Referance
        JumpStep referance = null;
        // Plus grande valeur "time" trouvee (permet de trouver le pas referance)
        float largestStep = float.NegativeInfinity;

        // Cherche le pas referance
        foreach(JumpStep step in _jumpSteps)
        {
            // Strict > keeps the first of several steps with equal time. The result is null if the
            // array is empty or every time is above _time. Example: times {0, 0.5, 1} with _time
            // 0.7 give the 0.5 step.
            if(step.time <= _time && step.time > largestStep)
            {
                largestStep = step.time;
                referance = step;
            }
        }

        // Retourne la referance
        return referance;
    }
}
