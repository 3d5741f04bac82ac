// Stand-in for Steamworks' stats interface (Steam is a sign-in service, not rebuilt): nothing implements or calls it.
public interface IStats {}
