/*
 * Keeps undo commands on a stack, newest on top, and reports changes through SiEventManager.
 * UNDO_QUEUE_NOT_EMPTY is raised when the first command is pushed. UNDO_QUEUE_EMPTY is raised when
 * the last command is popped or the stack is cleared before a level loads. Each popped command is
 * sent in an UndoPerformedEvent, and its listeners carry out the actual reversal.
 */
using System.Collections.Generic;

/// <summary>
/// The editor's undo queue. It reports when the queue empties and fills, performs an undo when the
/// undo button is pressed, and starts each level empty.
/// </summary>
public class UndoManager
{
	public static class Events
	{
		public enum UndoQueueEvent
		{
			UNDO_QUEUE_EMPTY,
			UNDO_QUEUE_NOT_EMPTY
		}

		public class UndoPerformedEvent
		{
			public UndoCommand Command;
		}
	}

	public class UndoCommand
	{
		public enum UndoCommandType
		{
			ITEM,
			TERRAIN,
			CHECKPOINT
		}

		public UndoCommandType CommandType;
	}

	private readonly Stack<UndoCommand> _commands = new Stack<UndoCommand>();

	public UndoManager()
	{
		// Every press runs Undo whatever the event holds. The constructor therefore needs
		// SiEventManager and SceneManager to exist already.
		Singleton.SiEventManager.RegisterEventHandler<GameUI.UndoButtonPressedEvent>(evt => Undo());
		Singleton.SceneManager.OnLevelStaticManagers += OnLevelStaticManagers;
	}

	private void OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
	{
		// Clears only when something is queued, so an already empty stack raises no second EMPTY
		// event.
		if (phase == SceneManager.LevelStatePhase.BEFORE_LOAD && _commands.Count > 0)
		{
			_commands.Clear();
			Singleton.SiEventManager.RaiseSiEvent(Events.UndoQueueEvent.UNDO_QUEUE_EMPTY);
		}
	}

	public void AddCommand(UndoCommand command)
	{
		_commands.Push(command);
		// A count of 1 means the stack was empty before this push, so NOT_EMPTY is raised once per
		// fill, not once per command.
		if (_commands.Count == 1)
		{
			Singleton.SiEventManager.RaiseSiEvent(Events.UndoQueueEvent.UNDO_QUEUE_NOT_EMPTY);
		}
	}

	public void Undo()
	{
		if (_commands.Count == 0)
		{
			return;
		}
		var performed = new Events.UndoPerformedEvent { Command = _commands.Pop() };
		Singleton.SiEventManager.RaiseSiEvent(performed);
		// Checked after the performed event, so listeners receive the command before they learn
		// the queue is empty.
		if (_commands.Count == 0)
		{
			Singleton.SiEventManager.RaiseSiEvent(Events.UndoQueueEvent.UNDO_QUEUE_EMPTY);
		}
	}
}
