#!/bin/sh
# Setup for the Communicator stand-in (stubs/Communicator), run once per machine; running it again is harmless.
# - makes its TLS certificate for localhost.desktop-app.example with openssl into cert/ here (git-ignored):
#   communicator.pem (certificate), communicator.key, communicator.pfx (what Communicator.exe loads, no password);
# - trusts that certificate for Mono (cert-sync --user), so HttpWebRequest sees SslPolicyErrors.None;
# - points the host name at 127.0.0.1 in /etc/hosts (needs root) if it is not there yet.
set -e
HOST=localhost.desktop-app.example
DIR="$(cd "$(dirname "$0")" && pwd)/cert"
mkdir -p "$DIR"
if [ ! -s "$DIR/communicator.pfx" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -sha256 -subj "/CN=$HOST" \
        -addext "subjectAltName=DNS:$HOST" -addext "basicConstraints=critical,CA:TRUE" \
        -addext "keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign" -addext "extendedKeyUsage=serverAuth" \
        -keyout "$DIR/communicator.key" -out "$DIR/communicator.pem" 2>/dev/null
    # Mono 6.8 reads only the older PKCS#12 ciphers (SHA1/3DES), not OpenSSL 3's default AES/PBKDF2.
    openssl pkcs12 -export -in "$DIR/communicator.pem" -inkey "$DIR/communicator.key" -out "$DIR/communicator.pfx" \
        -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
fi
# A certificate of an earlier setup (another checkout) under the same name would shadow this one in
# Mono's stores (certs/ holds one DER file a certificate, new-certs/ one PEM file a subject), so those
# are dropped first.
for f in "$HOME"/.config/.mono/certs/Trust/* "$HOME"/.config/.mono/new-certs/Trust/*; do
    [ -e "$f" ] || continue
    if { openssl x509 -inform der -in "$f" -noout -subject || openssl x509 -in "$f" -noout -subject; } 2>/dev/null |
        grep -q "CN *= *$HOST\$"; then rm -f "$f"; fi
done
cert-sync --quiet --user "$DIR/communicator.pem"
if ! grep -Eq "^[[:space:]]*127\.0\.0\.1[[:space:]].*\b$HOST\b" /etc/hosts; then
    echo "127.0.0.1 $HOST" >> /etc/hosts
fi
