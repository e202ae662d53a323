public class RepeatSnapshot {
}
