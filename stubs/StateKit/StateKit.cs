// Stands in for StateKit: a state machine that hands its context to its state.
namespace Prime31.StateKit {
	public abstract class SKState<T> {
		protected T _context;
		internal void setContext(T context) { _context = context; }
		public abstract void update(float deltaTime);
	}

	public class SKStateMachine<T> {
		readonly T context;
		SKState<T> currentState;

		public SKStateMachine(T context, SKState<T> initialState) {
			this.context = context;
			currentState = initialState;
			initialState.setContext(context);
		}
	}
}
