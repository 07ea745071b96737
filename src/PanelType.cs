/// <summary>
/// Panel kinds. none is first, so default(PanelType) and any unset field are none.
/// </summary>
public enum PanelType
{
	none,
	CallbackHandler,
	StartPanel,
	GameOverPanel,
	HelpPanel,
	StatsPanel,
	OptionsPanel
}
