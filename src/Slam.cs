/*
 * A short-lived trigger sphere, spawned for a slam, stuns enemy players who enter it.
 * InitWithOwnerID supplies the owner. If the owner's controller is not yet known, one coroutine
 * polls for it while a second waits for it before sizing the collider and the effect. Once set up,
 * the object destroys itself after 0.1 s, so only players who touch the sphere in that window are
 * stunned.
 */
using System.Collections;
using UnityEngine;

[RequireComponent( typeof( SphereCollider ) )]
public class Slam : SpawnedAbility {
    /// <summary>
    /// In seconds; the whole window during which the trigger can stun.
    /// </summary>
    private const float m_lifeTime = 0.1f;
    
    private int level = 1;
    private int playerHits = 0;

    public void InitWithOwnerID( int a_ownerID ) {
        m_ownerID = a_ownerID;
        m_attachedController = Controller.GetControllerFromIndex( m_ownerID );
        if( m_attachedController ) {
            level = m_attachedController.abilityLevel;
            // The warm-up effect shown before the slam is hidden once the slam exists.
            m_attachedController.slamWarmupPFX.gameObject.SetActive( false );
        } else {
            StartCoroutine( DelayedSetController( m_ownerID ) );
        }
    }

    private IEnumerator DelayedSetController( int a_playerId ) {
        while( m_attachedController == null ) {
            yield return null;
            m_attachedController = Controller.GetControllerFromIndex( a_playerId );
        }
        level = m_attachedController.abilityLevel;
    }

    protected override void Start() {
        // The ability type must be set before base.Start, which checks it to decide whether to
        // spawn the skill effect.
        SetAbilityType( Warrior.Ability.EAbilityType.Slam );
        base.Start();

        if( m_attachedController == null ) {
            StartCoroutine( DelayedSetUpSlam() );
            return;
        }
        SetUpSlam();
    }

    /// <summary>
    /// DelayedSetController assigns the controller; this coroutine only waits for it.
    /// </summary>
    private IEnumerator DelayedSetUpSlam() {
        while( m_attachedController == null ) {
            yield return null;
        }
        SetUpSlam();
    }

    private void SetUpSlam() {

        float stunRadius = dalratra.Singleton<SlamAbilityStats>.Instance.GetRadius( level, m_attachedController );
        // The effect is scaled beyond the stun area by the art multiplier; a radius of 3 with a
        // multiplier of 1.5 gives a scale of 4.5 on each axis.
        float animRadius = stunRadius * dalratra.Singleton<SlamAbilityStats>.Instance.GetArtRadiusMultiplier( level );

        // Scales whichever effect base.Start spawned, the skill effect or the default one.
        if( m_attachedController.SlamSkillEffectSwitch ) {
            m_skillPfxToSpawn.transform.localScale = new Vector3( animRadius, animRadius, animRadius );
        } else {
            m_pfxToSpawn.transform.localScale = new Vector3( animRadius, animRadius, animRadius );
        }
        GetComponent<SphereCollider>().radius = stunRadius;

        CameraShake.instance.StartCameraShakeAtPosition( StaticStrings.CameraShakes.slam, transform.position );

        Destroy( gameObject , m_lifeTime );

        if( m_attachedController.isBot ) {
            AudioController.Play( "NPC_Slam", m_attachedController.transform.position );
        }
    }
    
    private void OnTriggerEnter( Collider other ) {
        // Only colliders on layer 8 that carry a Player are considered. The owner is skipped, and
        // so are teammates when teams are on.
        if( other.gameObject.layer == 8 ) {
            Player thisPlayer = other.GetComponent<Player>();
            if( thisPlayer != null ) {
                if( thisPlayer.controller.PlayerId == m_ownerID ) {
                    return;
                }

                if( thisPlayer.controller.team == m_attachedController.team && GameModeManager.instance.teamsEnabled ) {
                    return;
                }

                float baseStunTime = dalratra.Singleton<SlamAbilityStats>.Instance.GetStunTime( level );
                // The modifier adds a percentage, so a base of 1.5 s with a modifier of 20 gives
                // 1.8 s.
                float stunTime = baseStunTime + ( baseStunTime * 0.01f *
                    m_attachedController.GetAbilityMetaLevelModifier( Warrior.Ability.EAbilityType.Slam ) );
                thisPlayer.Stun( m_attachedController.controlledPlayer, stunTime );

                if( !m_attachedController.isBot && !GameModeManager.instance.inTutorial ) {
                    AchievementManager.OnPlayerHitWithAbility( Warrior.Ability.EAbilityType.Slam );
                }

                playerHits++;
            }
        } 
    }
}
