/// <summary>
/// Three values, numbered 0 to 2 in declaration order, Undecided first.
/// </summary>
public enum CloudSaveAutoSync { Undecided, On, NotSet }
