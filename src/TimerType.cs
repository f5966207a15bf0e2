public enum TimerType
{
	Once,	// fires once, then completes
	Loop	// fires every period, for its repeat count (-1: until stopped)
}
