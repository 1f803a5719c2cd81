// WebGL plug-in for DownloadLink.openWindow ([DllImport("__Internal")]): opens the address in a new
// browser window.
mergeInto(LibraryManager.library, {
  openWindow: function (url) {
    window.open(UTF8ToString(url), "_blank");
  }
});
