/*
 * Structure controller that must also be disposed and can be marked as upgrading.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using MeltaTro.Data;

public interface IStructureController : IController<Structure>, IDisposable
{
    void SetUpgrading(bool upgrading);
}
