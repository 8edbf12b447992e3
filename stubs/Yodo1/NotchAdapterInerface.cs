// Stand-in for the Yodo1 notch adapter's interface that the adapters in src implement.
namespace Valdedor.NotchAdapter
{
    public interface NotchAdapterInerface
    {
        void InitNotchAdapter();
        bool IsNotchEnable();
    }
}
