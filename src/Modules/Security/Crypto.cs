/*
 * Encrypts small byte arrays with the RSA public key of an X.509 certificate embedded as Base64,
 * parsing the certificate on first use.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System;

namespace Basket2.Modules.Security
{
    public static class Crypto
    {
        static readonly string publicCertificateBase64 = "MIIDtTCCAp2gAwIBAgIJALyla+LzreUcMA0GCSqGSIb3DQEBBQUAMEUxCzAJBgNVBAYTAkZSMRMwEQYDVQQIEwpTb21lLVN0YXRlMSEwHwYDVQQKExhJbnRlcm5ldCBXaWRnaXRzIFB0eSBMdGQwHhcNMTIwNzAyMTk1MDE5WhcNMTIwODAxMTk1MDE5WjBFMQswCQYDVQQGEwJGUjETMBEGA1UECBMKU29tZS1TdGF0ZTEhMB8GA1UEChMYSW50ZXJuZXQgV2lkZ2l0cyBQdHkgTHRkMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAsX1D5M0+ZI1eoooNUWHXu2n2v8dK2w56DRXlkuOT2jsEp5jVhs/xhPw9bC29CLvVvREjxH1DZcr37TSG7/BtackoznyWF30f/pMJAOSmBo/YcGF/WGQt3J1ntxcU+kd4ZMfgd4giOuTdBG0AjTZAd4g0t4Tb/SYl1p6KPpWWqdlO15/Y1t6ftGEIShxD9k2TWTCf9fWIrpGmOG+TZLlzh5/1Y2pERqh/QaBugUp2MecF9LObhXr7k1zFBCNPEBBt6ebhy3vdn0jtzwGX/WmV12y+H3kpPneIAB78WUOJdvvNPLtJ8kg+RFz7bHnQwKRqyl3zlrXP8r2eu3b03tSiPwIDAQABo4GnMIGkMB0GA1UdDgQWBBRycDUP08j0EdN2RjZRARQO8mgNYzB1BgNVHSMEbjBsgBRycDUP08j0EdN2RjZRARQO8mgNY6FJpEcwRTELMAkGA1UEBhMCRlIxEzARBgNVBAgTClNvbWUtU3RhdGUxITAfBgNVBAoTGEludGVybmV0IFdpZGdpdHMgUHR5IEx0ZIIJALyla+LzreUcMAwGA1UdEwQFMAMBAf8wDQYJKoZIhvcNAQEFBQADggEBAF8M9urtPTRr2pESWWqxbY/E2Hezb6FSLoI57ygJJGSDoDI3BtN/3FvHOuP9FCBOvIg7BMxFJZFg70eHcw5cLjHkqvapbpVUFlLcN5ASEpOWETvLKT9cAzYRXo1ubxurn5t7rqrJ/xvkbgxaEqSf7++vNP/Hbe1xx+v7T2PG4Vf8V3jlIpSg3MSBYV3SUuVKcQ1YyNU4jShRvGBxtUBxhlEXxWPX86R9Y/X/gaq57Jx2E5wAigSXm2TOrMOudYjmP3Q9MheMjAHeAIwA70NmA/vY+zHGtLpABkwyXEAODnVQu2iG+k+Ro1UhK1mKp3gtgkID3Xa6mG6oYOdTZzvhtVo=";
        /// <summary>
        /// Parsed lazily from the Base64 text and then reused; creation and use both happen under
        /// RSAProviderLock, so calls from different threads run one at a time.
        /// </summary>
        static X509Certificate2 publicCertificate = null;
        static object RSAProviderLock = new object();

        public static byte[] RSACrypt(byte[] data)
        {
            // Writes the input length to the console before encrypting.
            System.Console.WriteLine("Data length : " + data.Length);
            lock (RSAProviderLock)
            {
                if (publicCertificate == null)
                {
                    publicCertificate = new X509Certificate2(Convert.FromBase64String(publicCertificateBase64));
                }
                // Passing false selects PKCS#1 v1.5 padding rather than OAEP. Input longer than
                // the key size in bytes minus 11 makes Encrypt throw CryptographicException. The
                // padding is random, so the same data encrypts differently on each call.
                return ((RSACryptoServiceProvider)publicCertificate.PublicKey.Key).Encrypt(data, false);
            }
        }
    }
}
