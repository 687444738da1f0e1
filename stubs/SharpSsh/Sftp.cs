// Stand-in for Tamir.SharpSsh's Sftp (see README.md): the members AeriesExtract calls, handed on
// to the SSH.NET package, which does the SFTP work.
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Tamir.SharpSsh
{
    /// <summary>
    /// One SFTP session with password login on port 22.
    /// </summary>
    public class Sftp
    {
        private SftpClient _client;

        public Sftp(string host, string user, string password)
        {
            _client = new SftpClient(host, 22, user, password);
        }

        public void Connect()
        {
            _client.Connect();
        }

        /// <summary>
        /// Uploads the file under its own name into the login folder, replacing one already there.
        /// </summary>
        public void Put(string localPath)
        {
            try
            {
                using (FileStream file = File.OpenRead(localPath))
                {
                    _client.UploadFile(file, Path.GetFileName(localPath), true);
                }
            }
            catch (SshException ex)
            {
                throw new jsch.SftpException(ex.Message);
            }
        }

        public void Close()
        {
            _client.Disconnect();
            _client.Dispose();
        }
    }
}
