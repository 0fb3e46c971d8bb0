// Stand-in for Unity IAP's IExtensionProvider: a plain stand-in; the stand-in store has no store extensions.
namespace UnityEngine.Purchasing.Extension
{
    public interface IExtensionProvider
    {
    }
}
