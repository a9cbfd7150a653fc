/*
 * Callback that receives the found alliances on success, or a failure call.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public interface IAllianceSearchCallback {
    void SearchSuccess(List<MeltaTro.Data.Alliance> alliances);
    void SearchFail();
}
