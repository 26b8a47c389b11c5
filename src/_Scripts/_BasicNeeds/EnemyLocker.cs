/*
 * Picks which enemy the player camera locks onto and keeps that lock current each frame. The
 * LockTarget button toggles between locking the nearest lockable enemy and unlocking. While
 * locked, flicking the camera stick switches to an enemy lying in that direction on screen, and a
 * dead target, or optionally one that is no longer lockable, is replaced. Each lock attempt
 * gathers all active Enemy objects, marks the visible and unobstructed ones as lockable, scores
 * them by fitness, and takes the highest score, falling back to the current target. The result is
 * sent to PlayerCameraControler and mirrored in the animator's "onFight" bool.
 */
using UnityEngine;

public class EnemyLocker : MonoBehaviour
{
    #region VARIABLES
    [SerializeField] private LayerMask enemyCheckMask = 0;
    [SerializeField] private float maxLockDistance = 0;
    /// <summary>
    /// These three weights only matter for the stick switch; the first lock and replacements use
    /// plain squared distance.
    /// </summary>
    [SerializeField] private float worldDistanceFitnessWeight = 0;
    [SerializeField] private float screenAngleFitnessWeight = 0;
    [SerializeField] private float screenDistanceFitnessWeight = 0;
    /// <summary>
    /// When true, a locked target that stops passing IsEnemyLockable is replaced every frame, and
    /// the fallback to the current target in GetEnemyToLock also requires it to pass.
    /// </summary>
    [SerializeField] private bool checkConstantlyIsLockable = false;

    AudioSource Audio_Lock;

    #region CLASS ENEMYINFO
    /// <summary>
    /// Per-enemy scratch record for one lock attempt; an entry that is not lockable keeps fitness
    /// at negative infinity and can never be chosen.
    /// </summary>
    private class EnemyInfo
    {
        public Enemy enemy = null;
        public bool lockable = false;
        public float fitness = Mathf.NegativeInfinity;
    }
    #endregion
    private Enemy lockedEnemy = null;

    /// <summary>
    /// Squared stick magnitudes of this frame and the previous one, compared to detect the stick
    /// crossing a threshold.
    /// </summary>
    private float lockAxisValue = 0;
    private float lastLockAxisValue = 0;

    private Vector2 inputLockVector = Vector2.zero;
    #endregion

    #region PROPERTIES
    public Enemy LockedEnemy { get { return lockedEnemy; } }
    public bool OnLockMode { get { return lockedEnemy != null; } }
    #endregion

    #region METHODS
    #region PRIVATES
    private void Awake()
    {
        // Depends on the hierarchy's child order: the audio source must sit on the third child of
        // the ninth child.
        Audio_Lock = transform.GetChild(8).GetChild(2).GetComponent<AudioSource>();
    }

    private void Start()
    {
        PlayerManager.Instance.Animator.SetBool("onFight", false);
    }

    private void Update()
    {
        // Pressing lock while the animator's "dead" bool is set does nothing.
        if (Input.GetButtonDown("LockTarget") && !PlayerManager.Instance.Animator.GetBool("dead"))
        {
            // Get LockTarget Input
            if (!OnLockMode)
            {
                LockEnemy();

            }
            else
            {
                UnlockEnemy();
            }
        }
        if (OnLockMode)
        {
            #region LockTarget With Joystick
            inputLockVector = new Vector2(Input.GetAxis("CameraHorizontal"), Input.GetAxis("CameraVertical"));

            lastLockAxisValue = lockAxisValue;
            lockAxisValue = inputLockVector.sqrMagnitude;

            // 0.5625 is 0.75 squared, so this fires only on the frame the stick's length rises
            // from below 0.75 to 0.75 or more; holding the stick past the threshold does not keep
            // switching targets.
            if(lastLockAxisValue < 0.5625f && lockAxisValue >= 0.5625f)
            {
                // Passing false makes the fitness depend on the stick direction; see
                // GetEnemyFitness.
                LockEnemy(false);
            }
            #endregion

            #region Unlock Enemy if Not lockable
            else if (LockedEnemy.isDead || (checkConstantlyIsLockable && !IsEnemyLockable(LockedEnemy)))
            {
                // A replacement uses plain distance. A dead target, or one failing the lockable
                // check, cannot survive the fallback in GetEnemyToLock, so this picks the nearest
                // other lockable enemy or clears the lock.
                LockEnemy(true);
            }
            else if (PlayerManager.Instance.Animator.GetBool("dead"))
            {
                // Checked last, so a stick flick or a target replacement in the same frame takes
                // precedence over unlocking on death.
                UnlockEnemy();
            }
            #endregion
        }
    }

    private void LockEnemy(bool _ignoreEnemyAngle = true)
    {
        // A failed search takes the else branch below, which also clears the camera lock, so
        // calling this while locked can end the lock.
        lockedEnemy = GetEnemyToLock(GetAllEnemiesInfos(_ignoreEnemyAngle));

        if (lockedEnemy != null)
        {
            PlayerCameraControler.Instance.LockTarget(lockedEnemy.transform);
            Audio_Lock.Play();
            PlayerManager.Instance.Animator.SetBool("onFight", true);
        }
        else
        {
            PlayerCameraControler.Instance.UnlockTarget();
            PlayerManager.Instance.Animator.SetBool("onFight", false);
        }
    }

    private void UnlockEnemy()
    {
        lockedEnemy = null;
        PlayerCameraControler.Instance.UnlockTarget();
        PlayerManager.Instance.Animator.SetBool("onFight", false);
    }

    /// <summary>
    /// Returns the lockable enemy with the highest fitness; the strict comparison keeps the first
    /// one found on ties. When none qualifies, the current target is kept if it is alive and, under
    /// checkConstantlyIsLockable, still lockable; otherwise the result is null.
    /// </summary>
    private Enemy GetEnemyToLock(EnemyInfo[] _enemiesInfos)
    {
        Enemy _enemyToLock = null;

        if (_enemiesInfos != null && _enemiesInfos.Length > 0)
        {
            float _maxFitness = Mathf.NegativeInfinity;

            foreach (var _enemyInfo in _enemiesInfos)
            {
                if (_enemyInfo.lockable && _enemyInfo.fitness > _maxFitness)
                {
                    _maxFitness = _enemyInfo.fitness;
                    _enemyToLock = _enemyInfo.enemy;
                }
            }
        }

        if (_enemyToLock == null && LockedEnemy != null && !LockedEnemy.isDead)
        {
            if (!checkConstantlyIsLockable || (checkConstantlyIsLockable && IsEnemyLockable(LockedEnemy)))
            {
                return LockedEnemy;
            }
        }

        return _enemyToLock;
    }

    /// <summary>
    /// Returns null when the scene has no Enemy. Otherwise it returns one entry per enemy, in the
    /// order FindObjectsOfType gives them, with fitness computed only for the lockable ones.
    /// </summary>
    private EnemyInfo[] GetAllEnemiesInfos(bool _ignoreEnemyAngle)
    {
        EnemyInfo[] _enemiesInfos = null;
        Enemy[] _enemies = FindObjectsOfType<Enemy>();

        if (_enemies != null && _enemies.Length > 0)
        {
            _enemiesInfos = new EnemyInfo[_enemies.Length];

            for (int i = 0; i < _enemies.Length; i++)
            {
                _enemiesInfos[i] = new EnemyInfo();
                _enemiesInfos[i].enemy = _enemies[i];

                if (IsEnemyLockable(_enemies[i]))
                {
                    _enemiesInfos[i].lockable = true;
                    _enemiesInfos[i].fitness = GetEnemyFitness(_enemiesInfos[i].enemy, _ignoreEnemyAngle);
                }
            }
        }

        return _enemiesInfos;
    }

    /// <summary>
    /// Higher is better. Outside lock mode, or when the angle is ignored, the score is minus the
    /// squared world distance, so an enemy 3 units away (−9) beats one 4 units away (−16). In lock
    /// mode the current target scores negative infinity, so a switch never re-picks it; keeping it
    /// is left to GetEnemyToLock's fallback.
    /// </summary>
    private float GetEnemyFitness(Enemy _enemy, bool _ignoreEnemyAngle)
    {
        if (_enemy != null)
        {
            float _worldDistanceToEnemy = (_enemy.transform.position - transform.position).sqrMagnitude;

            if (OnLockMode)
            {
                if (_enemy != LockedEnemy)
                {
                    if (_ignoreEnemyAngle)
                        return -_worldDistanceToEnemy;

                    // Screen positions of the current target and the candidate, scaled below to
                    // the 0–1 range so the weights don't depend on resolution.
                    Vector2 _currentEnemyScreenPosition = Camera.main.WorldToScreenPoint(LockedEnemy.transform.position);
                    Vector2 _queryEnemyScreenPosition = Camera.main.WorldToScreenPoint(_enemy.transform.position);

                    /// <remarks>
                    /// Ensemble de [0, 1] * [0, 1]
                    /// </remarks>
                    _currentEnemyScreenPosition.x = _currentEnemyScreenPosition.x / Camera.main.pixelWidth;
                    _currentEnemyScreenPosition.y = _currentEnemyScreenPosition.y / Camera.main.pixelHeight;

                    _queryEnemyScreenPosition.x = _queryEnemyScreenPosition.x / Camera.main.pixelWidth;
                    _queryEnemyScreenPosition.y = _queryEnemyScreenPosition.y / Camera.main.pixelHeight;

                    Vector2 _currentToQuery = _queryEnemyScreenPosition - _currentEnemyScreenPosition;

                    /// <remarks>
                    /// On Prend l'angle calculé entre [0, 180]°
                    /// </remarks>
                    float _inputLockAndCurrentToQueryScreenAngle = Vector2.Angle(inputLockVector, _currentToQuery);

                    /// <remarks>
                    /// Carré de la distance - Ensemble [0, 2]
                    /// </remarks>
                    float _screenDistance = _currentToQuery.sqrMagnitude;

                    /// <remarks>
                    /// Création de la fitness de l'ennemi (Plus la fitness est élevée plus l'ennemi est opportun)
                    /// </remarks>
                    if (_inputLockAndCurrentToQueryScreenAngle < 90 && _inputLockAndCurrentToQueryScreenAngle > -90)
                    {
                        // Only candidates within 90° of the stick direction, measured from the
                        // current target, get a finite score. For example, with weights 1, 0.1 and
                        // 1, a candidate at squared distance 25, at 30° and at squared screen
                        // distance 0.1 scores −25 − 3 − 0.1 = −28.1.
                        return -_worldDistanceToEnemy * worldDistanceFitnessWeight - _inputLockAndCurrentToQueryScreenAngle * screenAngleFitnessWeight - _screenDistance * screenDistanceFitnessWeight;
                    }
                    else
                    {
                        return Mathf.NegativeInfinity;
                    }
                }
                else
                {
                    return Mathf.NegativeInfinity;
                }
            }
            else
            {
                return -_worldDistanceToEnemy;
            }
        }
        else
        {
            return Mathf.NegativeInfinity;
        }
    }

    /// <summary>
    /// An enemy is lockable when MathLib.IsOnCamera accepts its position for the main camera, and a
    /// ray from the player's FixedPoint toward it, limited to maxLockDistance and enemyCheckMask,
    /// first hits a collider whose own Enemy component is this enemy. A closer collider on the
    /// mask, or a target beyond maxLockDistance, makes it unlockable.
    /// </summary>
    private bool IsEnemyLockable(Enemy _enemy)
    {
        if (_enemy != null)
        {
            if (MathLib.IsOnCamera(Camera.main, _enemy.transform.position))
            {
                RaycastHit _hitInfo;
                Ray _ray = new Ray(PlayerManager.Instance.FixedPoint.position, _enemy.transform.position - PlayerManager.Instance.FixedPoint.position);

                if (Physics.Raycast(_ray, out _hitInfo, maxLockDistance, enemyCheckMask))
                {
                    if (_hitInfo.collider != null && _hitInfo.collider.GetComponent<Enemy>() == _enemy)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    #endregion
    #endregion
}
