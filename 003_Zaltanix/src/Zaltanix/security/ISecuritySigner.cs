/*
 * Contract for an MD5 helper and a body signer.
 */
namespace zaltanix.security
{
    public interface ISecuritySigner
    {
        string Md5(string text);

        string Sign(string body);
    }
}
