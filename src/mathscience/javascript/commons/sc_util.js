// The functions that the pages built by CourseHandler call from their links and buttons.

// Opens url in the window named by target ('_self', '_blank').
function pageloadnew(target, url) {
	window.open(url, target);
}

// Posts the page's form "data" back to the current URL to open the course folder named by the
// element's targetPg: with isReset=1 the folder path starts again at it (an empty targetPg goes back
// to the course page), with isReset=0 the folder opens below the current one.
function pageloadnewMod(element) {
	var form = document.forms['data'];
	var folder = element.getAttribute('targetPg') || '';
	var isReset = element.getAttribute('isReset');
	if (isReset == '1') {
		form.elements['cfolder'].value = folder;
		form.elements['path'].value = folder;
	} else {
		form.elements['cfolder'].value += '/' + folder;
		form.elements['path'].value += '/' + folder;
	}
	form.elements['isReset'].value = isReset;
	if (element.getAttribute('course') != null)
		form.elements['course'].value = element.getAttribute('course');
	form.submit();
}

// Lets the user type an office-hours cell's text, the current text offered.
function editCell(cell) {
	var text = window.prompt('Office hours:', cell.textContent.trim());
	if (text != null)
		cell.textContent = text;
}

// Saves the edit page: each office-hours row below the header that has any text becomes one selected
// option of selOffice, its seven cells joined by separator; the form is posted into the hidden frame
// POSTTO, so that the edit page stays in view.
function DoSave(action, separator) {
	var form = document.forms['data'];
	var select = form.elements['selOffice'];
	var rows = document.getElementById('tbl_officeHours').rows;
	form.elements['action'].value = action;
	select.options.length = 0;
	for (var i = 1; i < rows.length; i++) {
		var texts = [];
		for (var j = 0; j < rows[i].cells.length; j++)
			texts.push(rows[i].cells[j].textContent.trim());
		var line = texts.join(separator);
		if (texts.join('') != '')
			select.add(new Option(line, line, true, true));
	}
	form.target = 'POSTTO';
	form.submit();
	form.target = '';
}
