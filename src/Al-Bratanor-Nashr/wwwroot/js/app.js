// Functions that the Blazor components call through IJSRuntime, and the page keys.

window.showBootStrapModal = function (selector) {
    bootstrap.Modal.getOrCreateInstance(document.querySelector(selector)).show();
};

window.hideBootStrapModal = function (selector) {
    var element = document.querySelector(selector);
    var modal = element && bootstrap.Modal.getInstance(element);
    if (modal) {
        modal.hide();
    }
};

// Loads every font face that the style sheets declare, showing the progress on the splash.
window.loadFonts = async function () {
    var faces = [];
    document.fonts.forEach(function (face) { faces.push(face); });
    var counter = document.getElementById('fontloadercounter');
    for (var i = 0; i <= faces.length; i++) {
        if (i > 0) {
            try { await faces[i - 1].load(); } catch (e) { }
        }
        var percent = faces.length ? Math.round(i * 100 / faces.length) : 100;
        if (counter) {
            counter.style.width = percent + '%';
            counter.textContent = percent + '%';
        }
    }
};

// The HTML of the current selection.
window.SelectedHTMLToString = function () {
    var selection = window.getSelection();
    var container = document.createElement('div');
    for (var i = 0; selection && i < selection.rangeCount; i++) {
        container.appendChild(selection.getRangeAt(i).cloneContents());
    }
    return container.innerHTML;
};

// The pages turn right to left: the left arrow goes to the next page.
document.addEventListener('keydown', function (e) {
    var methods = { ArrowLeft: 'LoadNextPage', ArrowRight: 'LoadPrevPage', Home: 'LoadFirstPage', End: 'LoadLastPage' };
    if (!methods[e.key] || document.querySelector('.modal.show') || /^(INPUT|SELECT|TEXTAREA)$/.test(e.target.tagName)) {
        return;
    }
    e.preventDefault();
    DotNet.invokeMethodAsync('Al-Bratanor-Nashr', methods[e.key]);
});
