/*
 * Builds a WS-Security header that proves the password by digest. Each time the header is written,
 * a fresh 16-byte random nonce and the current UTC time are combined with the password and hashed
 * with SHA-1. The header then carries the username, the Base64 digest, the Base64 nonce and the
 * creation time, so the plain password itself is not written.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace Elremex.Onvif.HttpTransport.Interfaces
{
    /// <summary>
    /// 身份验证方式
    /// </summary>
    public enum Security
    {
        None,

        /// <summary>
        /// WS-Security UsernameToken（密码摘要）
        /// </summary>
        UsernameToken
    }

    /// <summary>
    /// WS-Security 的 UsernameToken 头：Base64(SHA1(Nonce + Created + Password))
    /// </summary>
    public class UsernameTokenHeader : MessageHeader
    {
        private const string wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private readonly string username, password;

        public UsernameTokenHeader(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        public override string Name => "Security";

        public override string Namespace => wsse;

        /// <summary>
        /// Marked mustUnderstand, so by SOAP rules a receiver that cannot process this header must
        /// fault instead of ignoring it.
        /// </summary>
        public override bool MustUnderstand => true;

        protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            byte[] nonce = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonce);
            }
            // Uses millisecond UTC with a Z suffix in the invariant culture; the same string is
            // both hashed and sent, so the receiver can rebuild the digest.
            string created = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            byte[] digest;
            using (SHA1 sha1 = SHA1.Create())
            {
                // The digest input is the raw nonce bytes followed by the UTF-8 bytes of created
                // plus password. For example, 16 nonce bytes, a 24-character timestamp and an
                // 8-character ASCII password give 48 bytes.
                byte[] createdAndPassword = Encoding.UTF8.GetBytes(created + password);
                byte[] all = new byte[nonce.Length + createdAndPassword.Length];
                nonce.CopyTo(all, 0);
                createdAndPassword.CopyTo(all, nonce.Length);
                digest = sha1.ComputeHash(all);
            }
            writer.WriteStartElement("UsernameToken", wsse);
            writer.WriteElementString("Username", wsse, username);
            writer.WriteStartElement("Password", wsse);
            writer.WriteAttributeString("Type", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest");
            writer.WriteString(Convert.ToBase64String(digest));
            writer.WriteEndElement();
            writer.WriteStartElement("Nonce", wsse);
            writer.WriteAttributeString("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary");
            writer.WriteString(Convert.ToBase64String(nonce));
            writer.WriteEndElement();
            writer.WriteElementString("Created", wsu, created);
            writer.WriteEndElement();
        }
    }
}
