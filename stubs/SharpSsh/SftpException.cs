// Stand-in for Tamir.SharpSsh's jsch.SftpException (see README.md): what Put throws when the
// server refuses a file.
using System;

namespace Tamir.SharpSsh.jsch
{
    public class SftpException : Exception
    {
        /// <summary>
        /// The server's reason, read by AeriesExtract's upload loop.
        /// </summary>
        public string message;

        public SftpException(string message) : base(message)
        {
            this.message = message;
        }
    }
}
