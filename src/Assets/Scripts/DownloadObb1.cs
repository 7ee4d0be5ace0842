using System;

// The script of scene OBB_DOWNLOAD1: era pack b1.
[Serializable]
public class DownloadObb1 : DownloadObb0
{
	public DownloadObb1()
	{
		pack = 1;
	}
}
