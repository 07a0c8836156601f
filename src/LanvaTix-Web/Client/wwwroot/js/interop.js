// Browser calls of the client, called through IJSRuntime as "interop.<name>".
window.interop = {
    // Modals (Bootstrap 5). A call for an element that is no longer there (its page is gone) does nothing.
    createModal: function (el) {
        if (el) bootstrap.Modal.getOrCreateInstance(el);
    },
    // Bootstrap ignores show/hide while the modal is still fading in or out (its _isTransitioning),
    // so such a call waits for the end of that fade. Hiding a hidden modal does nothing and fires nothing.
    toggleModal: function (show, el) {
        if (!el) return;
        var modal = bootstrap.Modal.getOrCreateInstance(el);
        if (modal._isTransitioning) {
            var again = function () {
                el.removeEventListener('shown.bs.modal', again);
                el.removeEventListener('hidden.bs.modal', again);
                interop.toggleModal(show, el);
            };
            el.addEventListener('shown.bs.modal', again);
            el.addEventListener('hidden.bs.modal', again);
        } else if (show) {
            modal.show();
        } else {
            modal.hide();
        }
    },
    clickUpload: function (el) {
        var input = el.querySelector('input[type=file]');
        if (input) input.click();
    },
    scrollToItem: function (id) {
        var item = document.getElementById(id);
        if (item) item.scrollIntoView({ behavior: 'smooth' });
    },

    // Page helpers
    scrollToTop: function () {
        window.scrollTo(0, 0);
    },
    copyClipboard: async function (text) {
        text = text || '';
        try {
            await navigator.clipboard.writeText(text);
        } catch (e) {
            var area = document.createElement('textarea');
            area.value = text;
            document.body.appendChild(area);
            area.select();
            document.execCommand('copy');
            area.remove();
        }
    },
    lightBoxRefresh: function () {
        if (window.refreshFsLightbox) window.refreshFsLightbox();
    },
    initReadMore: function () {
        if (!window.readSmore) return;
        var els = Array.from(document.querySelectorAll('.js-read-smore:not([data-read-smore-done])'));
        els.forEach(function (el) { el.setAttribute('data-read-smore-done', ''); });
        if (els.length) window.readSmore(els).init();
    },
    toggleSidebarFilter: function () {
        var sidebar = document.querySelector('.sidebar-offcanvas--filter');
        if (sidebar) sidebar.classList.toggle('show');
    },

    // MetaMask (EIP-1193 provider window.ethereum)
    metaMaskConnect: async function () {
        try {
            var accounts = await window.ethereum.request({ method: 'eth_requestAccounts' });
            return accounts[0] || '';
        } catch (e) {
            return '';
        }
    },
    metaMaskSwitchToChain: async function (chainIdHex) {
        try {
            await window.ethereum.request({ method: 'wallet_switchEthereumChain', params: [{ chainId: chainIdHex }] });
            return true;
        } catch (e) {
            return false;
        }
    },
    metaMaskSubmit: async function (request) {
        try {
            var result = await window.ethereum.request({ method: request.method, params: request.params });
            return { result: result };
        } catch (e) {
            return { error: { code: e.code || 0, message: e.message || "" } };
        }
    },

    // Stellar wallets: each returns '' on a reject or a failure.
    rabetIsUnlocked: async function () {
        try {
            return !!(await window.rabet.isUnlocked());
        } catch (e) {
            return false;
        }
    },
    rabetConnect: async function () {
        try {
            return (await window.rabet.connect()).publicKey || '';
        } catch (e) {
            return '';
        }
    },
    rabetSignAndSubmit: async function (xdr) {
        try {
            await window.rabet.connect();
            var signed = await window.rabet.sign(xdr, 'mainnet');
            return await interop.stellarSubmit(signed.xdr);
        } catch (e) {
            return '';
        }
    },
    freighterConnect: async function () {
        try {
            await window.freighterApi.requestAccess();
            return (await window.freighterApi.getPublicKey()) || '';
        } catch (e) {
            return '';
        }
    },
    freighterSignAndSubmit: async function (xdr) {
        try {
            await window.freighterApi.requestAccess();
            var signed = await window.freighterApi.signTransaction(xdr);
            return await interop.stellarSubmit(signed);
        } catch (e) {
            return '';
        }
    },
    xBullConnect: async function () {
        try {
            await window.xBullSDK.connect();
            return (await window.xBullSDK.getPublicKey()) || '';
        } catch (e) {
            return '';
        }
    },
    xBullSignAndSubmit: async function (xdr) {
        try {
            await window.xBullSDK.connect();
            var signed = await window.xBullSDK.signXDR(xdr);
            return await interop.stellarSubmit(signed);
        } catch (e) {
            return '';
        }
    },
    walletConnectStellarGetPublicKey: async function () {
        try {
            return (await window.walletConnectStellar.getPublicKey()) || '';
        } catch (e) {
            return '';
        }
    },
    walletConnectStellarSignAndSubmit: async function (xdr) {
        try {
            var result = await window.walletConnectStellar.signAndSubmitXDR(xdr);
            return (result && result.hash) || '';
        } catch (e) {
            return '';
        }
    },
    // Sends a signed envelope to the Stellar network and returns its hash ('' when nothing was signed).
    stellarSubmit: async function (signedXdr) {
        if (!signedXdr) return '';
        var result = await window.stellarNetwork.submit(signedXdr);
        return result.hash || '';
    }
};
