public enum EnabledPlatformTypes { }
