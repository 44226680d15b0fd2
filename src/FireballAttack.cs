/*
 * Flies an enemy projectile to _endObject and applies its hit on arrival. The flags pick the
 * sound, the move and the hit handling, and are checked in a fixed order, so the first flag set
 * wins. Gogo starts a move whose duration is time times the x distance, and the callback at the
 * end runs Attack. Attack calls the projectile's GameManager handler, passes _attack to
 * TestEnemyAttack and destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 인게임 : 화염구 공격처리
/// </summary>
public class FireballAttack : MonoBehaviour
{
    public GameObject _endObject;
    private Vector3 _endPos;
    public float _attack;

    public bool _isMeteo = false;
    public bool _isWindKnife = false;
    public bool _isDeathScythe = false;
    public bool _isDarkball = false;

    public bool _isEnergyBeam = false;
    public bool _isBigEnergyBeam = false;

    public bool _isBat = false;

    public void Gogo(float time)
    {
        _endPos = _endObject.transform.position;

        CallbackDelegate onFinish = new CallbackDelegate((value) =>
        {            
            StartCoroutine("Attack");
        });

        if (_isBat)
        {
            // Duration is time per unit of x distance: a time of 0.2 over a distance of 5 gives 1
            // second.
            float dist = gameObject.transform.localPosition.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
        else if (_isBigEnergyBeam)
        {
            float dist = gameObject.transform.localPosition.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
        else if (_isEnergyBeam)
        {
            float dist = gameObject.transform.localPosition.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
        else if (_isDarkball)
        {
            SoundManager.Instance.PlaySFXSound("SFX_fireball_fire");

            float dist = gameObject.transform.localPosition.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
        else if (_isDeathScythe)
        {
            float dist = gameObject.transform.localPosition.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
        else if (_isWindKnife) 
        {
            SoundManager.Instance.PlaySFXSound("SFX_windball");

            float dist = gameObject.transform.localPosition.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
        else if (_isMeteo)
        {
            SoundManager.Instance.PlaySFXSound("SFX_meteor_drop");

            float dist = gameObject.transform.localPosition.x - _endPos.x;
            // Only the meteor moves in local space, through GameObjectMoveToLocal.
            StartCoroutine(UtilFuncs.GameObjectMoveToLocal(gameObject, _endPos, time * dist, onFinish));
        }
        else
        {
            SoundManager.Instance.PlaySFXSound("SFX_fireball_fire");

            // The default projectile measures distance with its world position; every other kind
            // uses its local position.
            float dist = gameObject.transform.position.x - _endPos.x;
            StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * dist, onFinish));
        }
    }

    IEnumerator Attack()
    {
        if (_isBat)
        {
            // A bat plays its hit effect, then still reaches the shared TestEnemyAttack call
            // below.
            GameManager.Instance.BatHitEffect();
        }
        else if (_isBigEnergyBeam)
        {
            // The big beam scales _attack by the settings' _energybeamDmgMult and returns early,
            // so the shared call below does not run for it.
            GameManager.Instance.TestEnemyAttack(_attack * DataManager.Instance._gameSettings._energybeamDmgMult);
            yield return new WaitForSeconds(0f);
            Object.Destroy(gameObject);
            yield break;
        }
        else if (_isDarkball)
        {
            SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");

            GameManager.Instance.PlayerDarkballDamge();
        }
        else if (_isDeathScythe)
        {
            SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");

            GameManager.Instance.PlayerDeathScytheDamage();
        }
        else if (_isWindKnife)
        {
            SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");

            GameManager.Instance.PlayerWindKnifeDamage();
        }
        else if (_isMeteo)
        {
            GameManager.Instance.PlayerMeteoDamage();
        }
        else if (!_isEnergyBeam)
        {
            SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");

            GameManager.Instance.PlayerFireballDamage();
        }

        // Every kind except the big beam ends here; a plain energy beam reaches only this call,
        // with no handler or sound.
        GameManager.Instance.TestEnemyAttack(_attack);

        yield return new WaitForSeconds(0);
        Object.Destroy(gameObject);
    }
}
