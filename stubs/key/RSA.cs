// Stand-in for the licence key assembly (Obremex.Key). It holds no key: the public key it hands
// out is an empty placeholder, so RSAData encryption fails and every licence check keeps refusing.
namespace Obremex.Key
{
    public class RSA
    {
        public static string ReadPublicKey()
        {
            return "<RSAKeyValue>PUBLIC_KEY_PLACEHOLDER</RSAKeyValue>";
        }
    }
}
