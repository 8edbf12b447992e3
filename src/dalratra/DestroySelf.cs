/*
 * Destroys the GameObject it is attached to, either immediately in Awake or after m_time seconds.
 */
using UnityEngine;


namespace dalratra
{
    public class DestroySelf : MonoBehaviour
    {
        private enum DestroyType
        { 
            Delay,
            Awake,
        }

        [SerializeField]
        float m_time = 1;

        [SerializeField]
        DestroyType m_type;


        void Awake()
        {
            if (m_type == DestroyType.Awake)
            {
                this.Delete();
            }
            else if (m_type == DestroyType.Delay)
            {
                // Invoke finds Delete by its name string, so renaming that method silently stops
                // the delayed destroy.
                Invoke("Delete", m_time);
            }
        }
        void Delete()
        {
            Destroy(this.gameObject);
        }
        void Update()
        {

        }



    }
}
