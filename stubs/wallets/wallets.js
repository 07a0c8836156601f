// STAND-IN: stands in for the browser wallets (MetaMask, Rabet, Freighter, xBull, WalletConnect for Stellar)
// and for the Stellar network they submit to. The stub server adds this script to the page it serves, the way a
// wallet extension injects itself. Accounts are fixed per wallet; signing and sending return a hash computed
// from the payload (SHA-256, hex). When localStorage 'stubWalletReject' is '1', every signing or sending is
// rejected by the "user" (MetaMask: error code 4001; Stellar wallets: the promise rejects).
(function () {
    var accounts = {
        metaMask: '0xA11CE00000000000000000000000000000000001',
        rabet: 'GALICEAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA',
        freighter: 'GBOBAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA',
        xBull: 'GXBULLAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA',
        walletConnect: 'GWALLETCONNECTAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA'
    };

    function isReject() {
        return localStorage.getItem('stubWalletReject') === '1';
    }

    async function sha256Hex(text) {
        var digest = await crypto.subtle.digest('SHA-256', new TextEncoder().encode(text));
        return Array.from(new Uint8Array(digest)).map(function (b) { return b.toString(16).padStart(2, '0'); }).join('');
    }

    function rpcError(code, message) {
        var error = new Error(message);
        error.code = code;
        return error;
    }

    // A signed Stellar envelope is the transaction text, '|', and the signer's address.
    function signStellar(xdr, publicKey) {
        if (isReject()) return Promise.reject(new Error('User declined the transaction'));
        return Promise.resolve(xdr + '|' + publicKey);
    }

    // The Stellar network: the hash of a submitted envelope is the SHA-256 of the whole signed envelope.
    window.stellarNetwork = {
        submit: async function (signedXdr) {
            return { hash: await sha256Hex(signedXdr) };
        }
    };

    // MetaMask: an EIP-1193 provider.
    var chainId = '0x1';
    window.ethereum = {
        isMetaMask: true,
        request: async function (args) {
            switch (args.method) {
                case 'eth_requestAccounts':
                case 'eth_accounts':
                    return [accounts.metaMask];
                case 'eth_chainId':
                    return chainId;
                case 'wallet_switchEthereumChain':
                    chainId = args.params[0].chainId;
                    return null;
                case 'eth_sendTransaction':
                    if (isReject()) throw rpcError(4001, 'User rejected the request.');
                    return '0x' + await sha256Hex(args.params[0].data || '');
                default:
                    throw rpcError(4200, 'Unsupported method: ' + args.method);
            }
        }
    };

    window.rabet = {
        isUnlocked: async function () { return true; },
        connect: async function () { return { publicKey: accounts.rabet }; },
        sign: async function (xdr, network) { return { xdr: await signStellar(xdr, accounts.rabet) }; }
    };

    window.freighterApi = {
        requestAccess: async function () { return accounts.freighter; },
        getPublicKey: async function () { return accounts.freighter; },
        signTransaction: function (xdr) { return signStellar(xdr, accounts.freighter); }
    };

    window.xBullSDK = {
        connect: async function () { return true; },
        getPublicKey: async function () { return accounts.xBull; },
        signXDR: function (xdr) { return signStellar(xdr, accounts.xBull); }
    };

    window.walletConnectStellar = {
        getPublicKey: async function () { return accounts.walletConnect; },
        signAndSubmitXDR: async function (xdr) {
            return await window.stellarNetwork.submit(await signStellar(xdr, accounts.walletConnect));
        }
    };
})();
