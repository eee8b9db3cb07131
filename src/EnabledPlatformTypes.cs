/// <summary>
/// EnabledPlatformType.ValidPlatform parses each name as PlatformTypes, so every name must exist
/// there too.
/// </summary>
public enum EnabledPlatformTypes { Android, iOS, Editor }
