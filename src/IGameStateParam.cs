/*
 * Contract for a state parameter that is filled from a network message of a reported type.
 */
using System;

public interface IGameStateParam
{
	void SetupData( Network.Message message );

	Type TypeGetMessage { get; }

	bool IsExecute { get; set; }
}
