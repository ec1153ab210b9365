public enum BackToEnum
{
	Wel,
	MoYan,
	DownloadedScene,
	Outside
}
