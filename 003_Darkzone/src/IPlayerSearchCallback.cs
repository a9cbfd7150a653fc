/*
 * Callback that receives the found player molds on success, or a failure call.
 */
using BelsaNex.ClientUnity.Data;

public interface IPlayerSearchCallback {
    void SearchSuccess(PlayerMold[] playerMolds);
    void SearchFail();
}  
