/*
 * Subclasses the base extended info panel, adding a public PopulateInfoPanel entry point that
 * accepts a structure mold.
 */
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;

/// <seealso cref="ExtendedInfoPanel" />
public class ExtendedInfoPanelOverride : ExtendedInfoPanel
{
    #region Methods
    public void PopulateInfoPanel(StructureMold structureMold)
    {
        
    }
    #endregion
}
