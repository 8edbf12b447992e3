/*
 * A spin ability that follows its player and rotates while it deals damage in ticks to every other
 * controlled player and every crate within a radius. AbilityActivated reads the stats for the
 * player's level and starts the animation, audio and effect. Update counts elapsed time, calling
 * Attack on each tick and EndAbility once the duration is reached. AbilityEnded restores the
 * player's state, HUD, speed and audio.
 */
using UnityEngine;

public class SpinAttack : Warrior.Ability.Ability {
    /// <summary>
    /// Degrees per second; the default turns the object three times a second about Y.
    /// </summary>
    [SerializeField] private Vector3 m_rotationSpeed = new Vector3( 0, 1080, 0 );
    [SerializeField] private GameObject m_spinFX = null;

    private SpinAttackStats m_spinAttackStat;
    /// <summary>
    /// Kept squared so distance checks compare squared magnitudes without a square root.
    /// </summary>
    private float m_radiusSqr;
    
    public override Warrior.Ability.EAbilityType abilityType {
        get { return Warrior.Ability.EAbilityType.SpinAttack; }
    }

    private Player m_controlledPlayer;

    private float m_durationCount = 0;
    private float m_unitCount = 0;

    internal override void AbilityActivated( bool a_abilityIsAimed ) {
        base.AbilityActivated( a_abilityIsAimed );
        m_controlledPlayer = playerController.controlledPlayer;

        // Stats are indexed from zero, so a level 1 player reads entry 0.
        m_spinAttackStat = dalratra.Singleton<SpinAttackAbilityStats>.Instance.GetSpinStat( playerController.controlledPlayer.level - 1 );
        m_radiusSqr = m_spinAttackStat.radius * m_spinAttackStat.radius;

        // Starting the counter at the full interval makes the first damage tick fire on the first
        // frame with elapsed time.
        m_unitCount = m_spinAttackStat.unit;

        m_controlledPlayer.PlaySpinAttack();

        if(!playerController.isBot) {
            AudioController.Play( "Player_Ability_Spin_Start" , m_controlledPlayer.position );
            AudioController.Play( "Player_Ability_Spin_Lp" , m_controlledPlayer.position );
        } else {
            AudioController.Play( "NPC_Ability_Spin_Start" , m_controlledPlayer.position );
            AudioController.Play( "NPC_Ability_Spin_Lp" , m_controlledPlayer.position );
        }

        GameObject fx;
        if (playerController.SpinAttackSkillEffectSwitch)
        {
            fx = Instantiate(Resources.Load(playerController.SpinAttackEffectPathName) as GameObject, Vector3.zero,
                    Quaternion.identity, m_controlledPlayer.transform);
        }
        else
        {
            fx = Instantiate(m_spinFX, Vector3.zero, Quaternion.identity, m_controlledPlayer.transform);
        }
        
        fx.transform.localPosition = Vector3.zero;
        // The effect size comes from entry 0's radius times 2.5 at every level; a radius of 2
        // gives a scale of 5.
        fx.transform.localScale = Vector3.one * dalratra.Singleton<SpinAttackAbilityStats>.Instance.GetSpinStat( 0 ).radius * 2.5f;
    }

    protected override void AbilityEnded() {
        base.AbilityEnded();
        playerController.controlledPlayer.ResetAttackDefence();
        playerController.controlledPlayer.ResetSuperArmor();

        if(!playerController.isBot) {
            HUDManager.instance.SetButtonsEnabled( true );
            AudioController.Play( "Player_Ability_Spin_Stop", transform.position );
            AudioController.Stop( "Player_Ability_Spin_Lp" );
        } else {
            AudioController.Play( "NPC_Ability_Spin_Stop" , transform.position );
            AudioController.Stop( "NPC_Ability_Spin_Lp" );
        }

        // Restores normal movement speed for the player.
        playerController.SetUsingAbilitySpeedMult( m_controlledPlayer, 1f );
    }

    private void Update() {
        if( m_controlledPlayer ) {
            transform.position = m_controlledPlayer.transform.position;
            transform.localEulerAngles += ( m_rotationSpeed * Time.deltaTime );
            // This is checked before adding the frame's time, so the spin ends on the first frame
            // after the count reaches the duration, and the count is reset for the next use.
            if( m_durationCount >= m_spinAttackStat.duration ) {
                m_durationCount = 0;
                EndAbility(true);
                return;
            }

            m_durationCount += Time.deltaTime;

            m_unitCount += Time.deltaTime;
            // The counter resets to zero instead of subtracting the interval, so leftover time is
            // dropped; with a 0.25 s interval at 60 fps, a tick fires about every 15 or 16 frames.
            if( m_unitCount > m_spinAttackStat.unit ) {
                m_unitCount = 0;
                Attack( m_spinAttackStat.damagePerUnit );
            }
        }
    }

    /// <summary>
    /// Damages every controlled player except this ability's own controller and every non-null
    /// crate within the radius. It then vibrates the local player's device if haptics are enabled,
    /// which is the default when the key is unset.
    /// </summary>
    public void Attack( float a_damage ) {
        for(int i=0; i<Controller.instances.Count; i++) {
            Controller c = Controller.instances[i];
            if(c.controlledPlayer != null && c != playerController) {
                CheckForHittingPlayer( c.controlledPlayer, a_damage );
            }
        }

        for( int i = 0; i < StatPipCrate.instances.Count; i++ ) {
            StatPipCrate spc = StatPipCrate.instances[i];
            if( spc != null ) {
                CheckForHittingCrate( spc, a_damage );
            }
        }

        if( playerController.isMe ) {
            if( PlayfabPrefs.GetInt( StaticStrings.PlayerPrefsKeys.hapticFeedbackEnabled, 1 ) == 1 ) {
                // The shake stat's haptic duration in seconds is converted to milliseconds, so 0.2
                // s becomes 200.
                Vibration.Vibrate( (long)( dalratra.Singleton<CameraShakeStats>.Instance.shakeStats["SpinMine"].hapticDuration * 1000 ) );
            }
        }
    }

    private void CheckForHittingPlayer( Player a_player, float a_damage ) {
        Vector3 difference = a_player.transform.position - transform.position;
        float magnitudeSqr = difference.sqrMagnitude;
        // Only players strictly inside the radius are hit; a player exactly on the edge is not.
        if( magnitudeSqr < m_radiusSqr ) {
            if(a_player.controller.isBot) {
                a_player.CallTakeDamageOnOwningPlayer( a_damage, playerController.PlayerId, (int)Hazard.EDamageSource.Slam );
            } else {
                a_player.CallTakeDamageOnOwningPlayer( a_damage, playerController.PlayerId, (int)Hazard.EDamageSource.Slam );
            }
        }
    }

    private void CheckForHittingCrate( StatPipCrate a_crate, float a_damage ) {
        if( ( a_crate.transform.position - transform.position ).sqrMagnitude < m_radiusSqr ) {
            a_crate.CallTakeDamageOnMasterClient( a_damage, playerController.PlayerId, (int)Hazard.EDamageSource.Slam );
        }
    }
}
