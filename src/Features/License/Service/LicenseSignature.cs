/*
 * Checks an ECDSA P-256 signature with SHA-256 over the licence's customer, issue and expiry
 * fields joined by newlines, using a public key supplied as base64 SubjectPublicKeyInfo.
 */
using System.Security.Cryptography;
using System.Text;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;

public static class LicenseSignature
{
    public static  byte[] BuildSignablePayload(string? customer, string? issued, string? expiry)
    {
        // Null customer or issued interpolate as empty text and expiry is coalesced to empty, so a
        // licence without expiry is signed with a trailing newline.
        return Encoding.UTF8.GetBytes($"{customer}\n{issued}\n{expiry ?? string.Empty}");
    }

    public static bool Verify(string publicKeyBase64, string? customer, string? issued, string? expiry, string? signatureBase64)
    {
        if (string.IsNullOrWhiteSpace(signatureBase64))
        {
            return false;
        }

        // Bad base64 in the key or signature, or a malformed key, lands in the catches below and
        // returns false instead of throwing.
        try
        {
            using var ecdsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKeyBase64), out _);
            return ecdsa.VerifyData(
                BuildSignablePayload(customer, issued, expiry),
                Convert.FromBase64String(signatureBase64),
                HashAlgorithmName.SHA256);
        }
        catch (FormatException)
        {
            return false;
        }
        catch (CryptographicException)
        {
            return false;
        }
    }
}
