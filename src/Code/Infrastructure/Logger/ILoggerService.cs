/*
 * Logging contract; Log defaults to LogType.Log, with shortcuts for errors and warnings.
 */
using UnityEngine;

namespace Code.Infrastructure.Logger { 

    public interface ILoggerService {
        void Log(string message, LogType type = LogType.Log);
        void LogError(string message);
        void LogWarning(string message);
    }

}
