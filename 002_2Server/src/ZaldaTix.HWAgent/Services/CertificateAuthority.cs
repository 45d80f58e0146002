/*
 * Creates the agent's CA certificate and private key on the first request and serves the saved
 * certificate PEM afterwards. A lock is held so that concurrent calls cannot both generate one.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZaldaTix.HWAgent.Services;

/// <summary>The agent's own CA certificate: made once, with its key, beside the agent's settings.</summary>
public class CertificateAuthority
{
    private readonly AgentSettingsStore _agentSettingsStore;
    private readonly object _lock = new();

    public CertificateAuthority(AgentSettingsStore agentSettingsStore)
    {
        _agentSettingsStore = agentSettingsStore;
    }

    public byte[] GetCertificatePem()
    {
        var certificatePath = Path.Combine(_agentSettingsStore.Folder, "agent-ca.crt");
        lock (_lock)
        {
            if (!File.Exists(certificatePath))
            {
                using var key = RSA.Create(2048);
                var request = new CertificateRequest("CN=ZaldaTix Hardware Agent CA", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                // Marks the certificate as a CA with no path length limit, as a critical
                // extension.
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                // Valid from one day back to ten years ahead, so a clock running slightly behind
                // still accepts it.
                using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
                // The key is written before the certificate. If either write fails, the
                // certificate file is missing and the next call generates both anew.
                File.WriteAllText(Path.Combine(_agentSettingsStore.Folder, "agent-ca.key"), key.ExportPkcs8PrivateKeyPem());
                File.WriteAllText(certificatePath, certificate.ExportCertificatePem());
            }
            return File.ReadAllBytes(certificatePath);
        }
    }
}
