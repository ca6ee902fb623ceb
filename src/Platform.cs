public enum Platform { }
