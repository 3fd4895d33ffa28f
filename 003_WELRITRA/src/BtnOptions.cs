/// <summary>
/// Which button texts a popup or dialog gets. PullDefaultValuesSheetTable, the default, reads them
/// from the popup's own table entries.
/// </summary>
public enum BtnOptions {
	PullDefaultValuesSheetTable,
	YesNo,
	Yes,
	No,
	Okay,
	Back,
	Cancel,
	yesOrNo,
	twoOptions,
	Custom,
	Localized
}
