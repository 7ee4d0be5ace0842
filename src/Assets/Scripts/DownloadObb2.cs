using System;

// The script of scene OBB_DOWNLOAD2: era pack b2.
[Serializable]
public class DownloadObb2 : DownloadObb0
{
	public DownloadObb2()
	{
		pack = 2;
	}
}
