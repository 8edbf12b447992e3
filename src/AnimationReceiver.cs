/*
 * Receives animation events on a character's art and passes them on to art.attachedPlayer, to art
 * itself, or to the held weapon's art, picking particle effects by the animator's current state.
 * Two events schedule follow-ups with Invoke by method name, so renaming OnHurt4Finish or
 * RemoveFXFromAttack4 stops them from running without any error.
 */
using UnityEngine;

public class AnimationReceiver : MonoBehaviour {
    public ArtContainer art;
    
    public void OnHurt4Begin() {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.OnHurt4Begin();
            // The finish call comes 0.5 s later from this timer rather than from its own event,
            // and it checks attachedPlayer again because the player may be gone by then.
            Invoke( "OnHurt4Finish", 0.5f );
        }
    }

    public void OnHurt4Finish() {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.OnHurt4Finish();
        }
    }

    public void OnAttackCheckContact( int a_attacknumber ) {
        art.attachedPlayer.OnAttackCheckContact( a_attacknumber );
    }

    public void OnJumpAttackCheckContact() {
        art.attachedPlayer.OnJumpAttackCheckContact();
    }

    public void OnAttackBegin( int a_attacknumber ) {
        art.OnAttackBegin( a_attacknumber );
        // Attack 4's effects are cleared by this 1.2 s timer instead of at OnAttackFinish, which
        // skips attack number 4.
        if( a_attacknumber == 4 ) {
            Invoke( "RemoveFXFromAttack4", 1.2f );
        }
    }

    private void RemoveFXFromAttack4() {
        art.OnAttackFinish(4);
    }

    public void OnAttackFinish( int a_attackNumber ) {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.OnAttackAnimationFinished();
        }
        if( a_attackNumber != 4 ) {
            art.OnAttackFinish( a_attackNumber );
        }
    }

    public void SpawnDeathParticles() {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.SpawnDeathParticles();
        }
    }

    public void OnDeathAnimationComplete() {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.OnDeathAnimationComplete();
        }
    }

	public void PlayAttackParticles( int a_attackNumber ) {
		if( art.artObject && art.artObject.playerAnimator ) {

			Animator cPlayerAnimator = art.artObject.playerAnimator;
			
			// Checking the next state as well catches a counter attack while the animator is still
			// transitioning into it.
			bool bIsCounter = cPlayerAnimator.GetCurrentAnimatorStateInfo( 0 ).IsName( "CounterAttack" ) || cPlayerAnimator.GetNextAnimatorStateInfo( 0 ).IsName( "CounterAttack" );

			if( art.weaponLocator != null && art.weaponLocator.weaponArt != null ) {
				if( bIsCounter ) {
					art.weaponLocator.weaponArt.PlayCounterAttackPFX();
				} else {
					art.weaponLocator.weaponArt.PlayAttackPFX( a_attackNumber );
				}
			}
			
			if( art.attachedPlayer != null && art.attachedPlayer.controller != null ) {
				if( bIsCounter ) {
					// Switching the object off and then on restarts the counter effect even while
					// it is still playing.
					art.attachedPlayer.controller.counterAttackPfx.SetActive( false );
					art.attachedPlayer.controller.counterAttackPfx.SetActive( true );
				} else {
            		art.attachedPlayer.controller.PlayAttackPFX( a_attackNumber );
				}
			}
		}
    }

    public void PlayFireballOrHookStartPFX() {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.PlayFireballOrHookStartPFX();
        }
    }

    public void ThrowFireballOrHook() {
        if( art.attachedPlayer != null ) {
            art.attachedPlayer.ThrowFireballOrHookFromAnim();
        }
    }

    public void PlayBounceAudio() {
        if(!art.attachedPlayer.controller.isBot) {
            AudioController.Play( "Player_Bounce" );
        } else {
            AudioController.Play( "NPC_Bounce" , transform.position );
        }
    }

    public void FidgetEnd() {
        // Setting the parameter back to zero lets the animator leave the fidget.
        GetComponent<Animator>().SetFloat( "Fidgets", 0 );
    }
}
