#!/bin/bash
# Stand-in for the district's SFTP host (see README.md): starts a local OpenSSH server on
# 127.0.0.1:22 with the login and password that App.config's SFTPUserName and SFTPPassword name.
# Needs root; installs Debian's openssh-server when it is missing.
set -e
user=aeriesftp
password=aeriesftp

if [ ! -x /usr/sbin/sshd ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server
fi
id "$user" >/dev/null 2>&1 || useradd -m -s /bin/sh "$user"
echo "$user:$password" | chpasswd
mkdir -p /run/sshd
ssh-keygen -A >/dev/null
if ! pgrep -x sshd >/dev/null; then
    /usr/sbin/sshd -o ListenAddress=127.0.0.1 -o PasswordAuthentication=yes
fi
