/*
 * Groups inspector references to the march flow panels and the outpost-building panel on one
 * component, with no behaviour of its own.
 */
using UnityEngine;

using MeltaTro.Data;
using MeltaTro.Scene;

public class MarchUI : MonoBehaviour {
	public MarchStartPanel marchStartPanel;
	public MarchDeployPanel marchDeployPanel;
	public MarchTradePanel marchTradePanel;
	public MarchConfirmPanel marchConfirmPanel;
	public MarchDropshipPanel marchDropshipPanel;
	public BuildOutpostPanel buildOutpostPanel;
}
