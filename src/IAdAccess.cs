/// <summary>A screen that offers video ads: it checks, sets up, releases and leaves them.</summary>
public interface IAdAccess
{
	void AdCheck();

	void AdInit();

	void AdRelease();

	void AdQuit();
}
