/*
 * Removes a fixed list of inherited property names from the property table that the Windows Forms
 * designer shows for controls using this designer.
 */
using System.Windows.Forms.Design;
using System.Collections;

namespace Lorsavel.BarcodeStudio.EAN128CVS.Control
{
	internal class BSClassDesigner : ControlDesigner
	{
		/// <summary>
		/// This runs after the base designer has built the property table. Removing a key that is
		/// not present leaves the dictionary unchanged.
		/// </summary>
		protected override void PostFilterProperties(IDictionary properties)
		{
			properties.Remove("AllowDrop");
			properties.Remove("CausesValidation");
			properties.Remove("ImeMode");
			properties.Remove("TabIndex");
			properties.Remove("TabStop");
			properties.Remove("AutoScroll");
			properties.Remove("AutoScrollMargin");
			properties.Remove("AutoScrollMinSize");
			properties.Remove("DockPadding");
			properties.Remove("BackGroundImage");
			properties.Remove("ForeColor");
			properties.Remove("RightToLeft");
			properties.Remove("Font");
			properties.Remove("BackgroundImage");
		}
	}
}
