/*
 * Base for spawned ability objects. It registers each instance in a shared static list. On Start
 * it instantiates its effect prefab, plus a skill effect loaded from Resources for slams whose
 * controller has that effect switched on. Subclasses set the owner controller and the ability
 * type, the type before calling base.Start.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SpawnedAbility : MonoBehaviour {
    [SerializeField] protected GameObject m_pfxToSpawn;
    
    public static List<SpawnedAbility> instances;

    protected int m_ownerID;
    protected Controller m_attachedController;
    protected GameObject m_skillPfxToSpawn;
    protected Warrior.Ability.EAbilityType m_abilityType;

    protected virtual void Awake() {
        if( instances == null ) {
            instances = new List<SpawnedAbility>();
        }
        instances.Add( this );
    }

    protected virtual void Start() {
        if (m_abilityType == Warrior.Ability.EAbilityType.Slam)
        {
            if (m_attachedController.SlamSkillEffectSwitch)
            {
                m_skillPfxToSpawn = Instantiate(Resources.Load(m_attachedController.SlamEffectPathName) as GameObject, transform.position,
                    transform.rotation);
            }
        }
        
        if (m_pfxToSpawn != null) {
            // Replaces the prefab reference with the spawned copy, so subclasses scale the copy
            // rather than the prefab.
            m_pfxToSpawn = Instantiate(m_pfxToSpawn, transform.position, transform.rotation);
        }
    }

    protected void SetAbilityType( Warrior.Ability.EAbilityType _Type )
    {
        m_abilityType = _Type;
    }
    protected virtual void OnDestroy() {
        instances.Remove( this );
    }
}
