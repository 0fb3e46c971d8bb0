/*
 * Holds the garrison a dialog shows and recomputes a title string on each assignment; the title is
 * empty for null.
 */
using MisaTix.Library;
using MisaTix.Library.Entities;

public class GarrisonDialogContext
{
	private Garrison _garrison;
	
	public string FormattedTitleText { get; private set; }
	
	public Garrison garrison { 
		get{
			return _garrison;
		} 
		set{
			_garrison = value;
			if(_garrison == null)
			{
				FormattedTitleText = string.Empty;
				return;
			}

			// E.g. SubTitle "Alpha" at Level 3 gives "Alpha's GARRISON RANK " plus NUMERALS[3];
			// Level must index NUMERALS.
			FormattedTitleText = _garrison.SubTitle + "'s GARRISON RANK " + Util.NUMERALS[value.Level];
		}
	}
}
