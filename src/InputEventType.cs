public enum InputEventType { InputDown }
