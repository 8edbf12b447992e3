/*
 * A thrown hook flies forward from its owner, sweeps sphere casts each frame for obstacles, crates
 * and players, then reels back toward the thrower, dragging one caught player with it.
 * InitWithOwnerID must be called after spawning, and until the owner's controller is found Update
 * does nothing. A caught player loses input and network transform sync in RpcHitPlayer and gets
 * them back in OnReturnWithHitPlayer when the hook comes back, or in Update if the thrower is
 * lost. After every move the chain mesh is placed, stretched, rotated and retiled between the hook
 * and the thrower.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hook : MonoBehaviour {
    [Header("Heirarchy")]
    [SerializeField]
    private MeshRenderer chain = null;
    [SerializeField]
    private Transform[] hook = null;
    [Header("PFX")]
    [SerializeField]
    private GameObject castPFX = null;
    [SerializeField]
    private GameObject destroyPFX = null;
    [SerializeField]
    private float chainTilingMultiplier;

    private int ownerID;
    private int teamID;
    private float throwSpeed;
    private float distanceTravelled;
    private bool returning;
    private Player thrower;
    private Controller throwerController;
    private RaycastHit[] playerHits;
    private RaycastHit[] wallHits;
    private RaycastHit[] crateHits;
    private Player hitPlayer;
    private int level = 1;
    /// <summary>
    /// Shared by all hooks: Awake adds to it and OnDestroy removes from it, so it holds every hook
    /// not yet destroyed, including deactivated ones waiting out their delayed Destroy.
    /// </summary>
    public static List<Hook> instances;

    private const float NET_TRANSFORM_DISABLE_TIME = 1f;
    /// <summary>
    /// Set by IsCollisionTesting when the thrower or the caught player touches the hook. While
    /// returning, it ends the return at once, and it is cleared when the return ends or the hook is
    /// reinitialised.
    /// </summary>
    private bool IsCollision = false;

    private void Awake() {
        if ( instances == null ) {
            instances = new List<Hook>();
        }
        instances.Add( this );
    }

    /// <summary>
    /// Returns true only for the thrower or the caught player; any other player neither sets the
    /// flag nor counts.
    /// </summary>
    public bool IsCollisionTesting( Player t_player ) {
        if ( t_player == thrower || t_player == hitPlayer ) {
            IsCollision = true;
            return true;
        }

        return false;
    }    

    /// <summary>
    /// Resets the per-throw state, then reads level and speed from the owner's controller, or
    /// starts polling for it if that controller does not exist yet.
    /// </summary>
    public void InitWithOwnerID( int a_id ) {
        IsCollision = false;

        ownerID = a_id;
        distanceTravelled = 0;
        returning = false;
        throwerController = Controller.GetControllerFromIndex( ownerID );
        if( throwerController != null ) {
            thrower = throwerController.controlledPlayer;
            level = throwerController.abilityLevel;
            // Speed is distance over duration, so the hook covers its full throw distance in that
            // time; 12 units over 0.6 s gives 20 units per second, about 0.33 units per frame at
            // 60 fps.
            throwSpeed = dalratra.Singleton<HookAbilityStats>.Instance.GetThrowDistance( level ) /
                dalratra.Singleton<HookAbilityStats>.Instance.GetDuration( level );
        } else {
            StartCoroutine( DelayedSetController( ownerID ) );
        }
    }

    /// <summary>
    /// Polls once per frame until the controller appears; until then thrower is null, so Update
    /// waits.
    /// </summary>
    private IEnumerator DelayedSetController( int a_playerId ) {
        while( throwerController == null ) {
            yield return null;
            throwerController = Controller.GetControllerFromIndex( ownerID );
        }
        thrower = throwerController.controlledPlayer;
        level = throwerController.abilityLevel;
        throwSpeed = dalratra.Singleton<HookAbilityStats>.Instance.GetThrowDistance( level ) /
            dalratra.Singleton<HookAbilityStats>.Instance.GetDuration( level );
    }

    private void Start() {
        if( castPFX != null ) {
            Instantiate( castPFX, transform.position, transform.rotation );
        }
        
        // throwerController may still be pending from InitWithOwnerID on this first frame.
        if( throwerController != null && !throwerController.isBot ) {
            AudioController.Play( "Pickup_Chain_Throw", transform.position );
        } else if( throwerController != null ) {
            // Bot throws play the NPC variant at the thrower's position rather than at the hook's.
            AudioController.Play( "Pickup_Chain_Throw_NPC", thrower.transform.position );
        }
    }

    private void OnDestroy() {
        if( destroyPFX != null ) {
            Instantiate( destroyPFX, transform.position, transform.rotation );
        }

        // Keeps the shared list in step with Awake.
        instances.Remove( this );
    }

    private void Update() {
        // Wait while the controller lookup is still pending (never found, rather than destroyed).
        if( ReferenceEquals( throwerController, null ) ) {
            return;
        }
        // When the thrower is gone or dead, the hook is hidden, any caught player gets control
        // back, and the object is removed after 5 s. Returning here keeps the chain code below
        // from reading a missing thrower.
        if( thrower == null || thrower.isDead ) {
            gameObject.SetActive( false );
            
            if(hitPlayer) {
                hitPlayer.inputAllowed = true;
                hitPlayer.SetNetTransformEnabled( true, NET_TRANSFORM_DISABLE_TIME );
            }

            Destroy( gameObject, 5f );
            return;
        }

        // This frame's step length, used both on the way out and on the way back.
        float dist = throwSpeed * Time.deltaTime;

        Vector3 movement;
        // Measured before the hook moves, so the chain length and the angle below use the distance
        // at the start of this frame.
        Vector3 toThrower = thrower.transform.position - transform.position;
        float toThrowerDist = toThrower.magnitude;
        if( !returning ) {
            movement = dist * transform.forward;

            // Sweeps the sphere along this frame's step against layers 9, 13 and 18, ignoring
            // triggers; any hit turns the hook back.
            wallHits = Physics.SphereCastAll(
                transform.position,
                dalratra.Singleton<HookAbilityStats>.Instance.GetCatchRadius( level ),
                movement,
                dist,
                1 << 9 | 
                1 << 13 | 
                1 << 18
                , QueryTriggerInteraction.Ignore );

            if( wallHits.Length > 0 ) {
                returning = true;
                if(!throwerController.isBot) {
                    AudioController.Play( "Pickup_Chain_Pullback", transform.position );
                } else {
                    AudioController.Play( "Pickup_Chain_Pullback_NPC", thrower.transform.position );
                }
            }

            // A separate cast on layer 13 alone finds crates. Only the first crate hit takes
            // damage, reached through its parent's StatPipCrate.
            crateHits = Physics.SphereCastAll(
                transform.position,
                dalratra.Singleton<HookAbilityStats>.Instance.GetCatchRadius( level ),
                movement,
                dist,
                1 << 13, QueryTriggerInteraction.Ignore );
            if( crateHits.Length > 0 ) {
                returning = true;
                if(!throwerController.isBot) {
                    AudioController.Play( "Pickup_Chain_Pullback", transform.position );
                } else {
                    AudioController.Play( "Pickup_Chain_Pullback_NPC", thrower.transform.position );
                }

                crateHits[0].collider.transform.parent.GetComponent<StatPipCrate>().CallTakeDamageOnMasterClient( 
                    dalratra.Singleton<HookAbilityStats>.Instance.GetOnHitDamage( level ), throwerController.PlayerId, 
                    (int)Hazard.EDamageSource.Hook );
            }

            // Players are cast against layers 8 and 11 with triggers included, so trigger
            // colliders count here, unlike in the obstacle casts.
            playerHits = Physics.SphereCastAll(
                transform.position,
                dalratra.Singleton<HookAbilityStats>.Instance.GetCatchRadius( level ),
                movement,
                dist,
                1 << 8 | 1 << 11, QueryTriggerInteraction.Collide );

            // A player hit counts only if no wall or crate hit lies closer along the sweep. The
            // first player that passes every check is handled and the loop stops, so at most one
            // player is caught per frame.
            for( int i = 0; i < playerHits.Length; i++ ) {
                bool hitObstacle = false;
                for( int k = 0; k < wallHits.Length; k++ ) {
                    if( wallHits[k].distance < playerHits[i].distance ) {
                        hitObstacle = true;
                        break;
                    }
                }
                if( !hitObstacle ) {
                    for( int k = 0; k < crateHits.Length; k++ ) {
                        if( crateHits[k].distance < playerHits[i].distance ) {
                            hitObstacle = true;
                            break;
                        }
                    }
                }

                if( hitObstacle ) {
                    continue;
                }

                Player hit = playerHits[i].collider.GetComponent<Player>();
                if( hit == null || hit == thrower ) {
                    continue;
                }

                // Teammates are passed over only when teams are enabled.
                if( GameModeManager.instance.teamsEnabled && hit.controller.team == throwerController.team ) {
                    continue;
                }

                if( !throwerController.isBot ) {
                    MedalsManager.instance.OnHook( hit );
                }

                // An invincible target may still count toward the medal but is not caught, so the
                // hook keeps flying.
                if( !hit.controller.IsInvincible() ) {
                    RpcHitPlayer( hit.controller.PlayerId , Helpers.Vec3To2( hit.transform.position ) );
                } 

                if(!GameModeManager.instance.inTutorial) {
                    if( !throwerController.isBot ) {
                        AchievementManager.OnPlayerHitWithAbility( Warrior.Ability.EAbilityType.Hook );
                    }
                }

                break;
            }
            distanceTravelled += dist;
            // The hook turns back once travel exceeds the throw distance; at 20 units per second
            // over 12 units, that is the first frame past 0.6 s.
            if( distanceTravelled / dalratra.Singleton<HookAbilityStats>.Instance.GetThrowDistance( level ) > 1 ) {
                returning = true;
                if(!throwerController.isBot) {
                    AudioController.Play( "Pickup_Chain_Pullback", transform.position );
                } else {
                    AudioController.Play( "Pickup_Chain_Pullback_NPC", thrower.transform.position );
                }
            }
        } else {
            // The return ends inside the stop radius or when IsCollisionTesting has reported
            // contact with the thrower or the caught player.
            if( toThrowerDist < dalratra.Singleton<HookAbilityStats>.Instance.GetStopReturningRadius( level ) ||
                IsCollision ) {
                IsCollision = false;

                if( hitPlayer ) {
                    OnReturnWithHitPlayer();
                }

                // Deactivating the object stops Update. The zero movement skips the chain update
                // below, and the object is removed after 5 s.
                gameObject.SetActive( false );
                movement = Helpers.Vec3Zero;
                Destroy( gameObject, 5f );
            } else {
                // Normalising the direction toward the thrower makes the step below exactly dist
                // long.
                toThrower /= toThrowerDist;
                movement = toThrower * dist;

                if( hitPlayer ) {
                    // The caught player is placed where the hook will be after this step, so the
                    // player travels with the hook.
                    hitPlayer.transform.position = transform.position + movement;
                }
            }
        }

        if( movement != Helpers.Vec3Zero ) {
            transform.position += movement;

            // position
            float chainHeight = chain.transform.position.y;
            // The chain sits halfway between the hook and the thrower but keeps its own height.
            Vector3 toOwner = thrower.transform.position - transform.position;
            Vector3 toOwnerHalved = toOwner * 0.5f;
            Vector3 chainPosition = toOwnerHalved + transform.position;
            chain.transform.position = new Vector3( chainPosition.x, chainHeight, chainPosition.z );
            
            // scale
            chain.transform.localScale = new Vector3( toThrowerDist, chain.transform.localScale.y, chain.transform.localScale.z );

            // rotation
            Vector3 actualForward = Vector3.Project( toOwner, transform.forward );
            float angle = Mathf.Atan2( actualForward.z, actualForward.x ) - Mathf.Atan2( toThrower.z, toThrower.x );
            angle = 90.0f - angle * Mathf.Rad2Deg;
            chain.transform.localEulerAngles = new Vector3( chain.transform.localEulerAngles.x, 0, angle );
            for( int i = 0; i < hook.Length; i++ ) {
                // The hook pieces take the opposite yaw so they stay lined up with the chain.
                hook[i].localEulerAngles = new Vector3( hook[i].localEulerAngles.x, -angle, hook[i].localEulerAngles.z );
            }

            // uv tiling
            chain.material.mainTextureScale = new Vector2( toThrowerDist * chainTilingMultiplier, 1f );
        }
    }

    /// <summary>
    /// Stuns the caught player only if it is an enemy or teams are off, and restores its input and
    /// HUD only when no stun effect is playing.
    /// </summary>
    private void OnReturnWithHitPlayer() {
        if( hitPlayer.controller.team != throwerController.team || !GameModeManager.instance.teamsEnabled ) {
            float duration = dalratra.Singleton<HookAbilityStats>.Instance.GetOnReturnSlowDuration( level );
            // The meta level modifier acts as a percentage, so a 2 s base with a modifier of 25
            // gives 2.5 s.
            duration *= 1f + 0.01f * throwerController.GetAbilityMetaLevelModifier( Warrior.Ability.EAbilityType.Hook );
            hitPlayer.Stun( throwerController.controlledPlayer, duration );
        }
        if( !hitPlayer.stunPFXPlaying ) {
            hitPlayer.inputAllowed = true;
        }
        // Puts the player at its current position and turns network transform sync back on.
        ReenableNetTransform( Helpers.Vec3To2( hitPlayer.position ) );

        if(!hitPlayer.controller.isBot && !hitPlayer.stunPFXPlaying && !hitPlayer.isDead) {
            HUDManager.instance.SetButtonsEnabled( true );
        }
    }

    private void ReenableNetTransform( Vector2 a_position ) {
        if( hitPlayer ) {
            hitPlayer.transform.position = Helpers.Vec2To3( a_position );
            hitPlayer.SetNetTransformEnabled( true, NET_TRANSFORM_DISABLE_TIME );
        }
    }

    /// <summary>
    /// Catches the player for the given controller: network sync is turned off, the player is
    /// placed at the given position, its input and, for humans, its HUD buttons are disabled, it
    /// takes hook damage, and the hook switches to returning.
    /// </summary>
    private void RpcHitPlayer( int a_playerId, Vector2 a_hitPlayerPosition ) {
        hitPlayer = Controller.GetControllerFromIndex( a_playerId ).controlledPlayer;
        if( hitPlayer ) {
            hitPlayer.SetNetTransformEnabled( false, NET_TRANSFORM_DISABLE_TIME );
            hitPlayer.transform.position = Helpers.Vec2To3( a_hitPlayerPosition );

            returning = true;
            hitPlayer.inputAllowed = false;
            hitPlayer.RpcOnDisableEffectBegin();
            hitPlayer.TakeDamage(
                dalratra.Singleton<HookAbilityStats>.Instance.GetOnHitDamage( level ),
                throwerController,
                Player.DamageTypes.Hook,
                Vector3.zero );
            if(!hitPlayer.controller.isBot) {
                HUDManager.instance.SetButtonsEnabled( false );
            }

            if( !hitPlayer.controller.isBot ) {
                AudioController.Play( "Pickup_Chain_Hit", transform.position );
            } else {
                AudioController.Play( "Pickup_Chain_Hit_NPC", transform.position );
            }

            // If the hook was already deactivated when the catch happens, the return handling runs
            // at once so the player is not left disabled.
            if( !gameObject.activeSelf ) {
                OnReturnWithHitPlayer();
            }
        }
    }

    /// <summary>
    /// Passes the current active state to RpcSendStateToNewPlayer, which applies it with SetActive.
    /// </summary>
    public void UpdateNewlyConnectedPlayer() {
        RpcSendStateToNewPlayer( gameObject.activeSelf );
    }

    private void RpcSendStateToNewPlayer( bool a_enabled ) {
        gameObject.SetActive( a_enabled );
    }
}
