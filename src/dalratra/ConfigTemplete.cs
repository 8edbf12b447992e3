/*
 * Shows the load pattern the stat classes follow: Load builds a Config, fills it through
 * ConfigManager and calls InitValues. Here InitValues reads nothing and Column holds only MAX.
 */
namespace dalratra
{
    public class ConfigTemplete : Singleton<ConfigTemplete>
    {
        Config m_config;

        public void Load(bool a_forceUpdateFromGoogle)
        {
            m_config = new Config("GoogleSpreadSheedID", "ConfigTemplete", null);
            m_config.Load(a_forceUpdateFromGoogle);
            InitValues();
        }

        void InitValues()
        {
        }

        enum Column
        {
            MAX,
        }
    }
}
