using Basket2.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Basket2.Modules.Async {
	/// <summary>
	/// run() executes on a new worker thread. All callbacks fire on that thread while the lock on
	/// this task is held.
	/// </summary>
	public abstract class ASyncTask<ReturnType> {
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		// Variables d'état
		private String currentAction;
		private int progress;
		private Thread thread;
		private bool _cancel = false;
		private ReturnType result;
		private Action<ASyncTask<ReturnType>, ReturnType> responseCallback;
		private Action<ASyncTask<ReturnType>, Exception> errorCallback;
		private Action<ASyncTask<ReturnType>, int, String> statusCallback;
		private Exception error;

		/// <summary>
		/// Fonction à exécuter en asynchrone
		/// </summary>
		abstract public ReturnType run();

		/// <summary>
		/// Ajouter des fonctions de callback pour le résultat, les erreurs et les mises à jour de statut
		/// </summary>
		/// <param name="resp">au succes</param>
		/// <param name="error">en cas d'erreur</param>
		/// <param name="status">pour le statut</param>
		public void setCallbacks(Action<ASyncTask<ReturnType>, ReturnType> resp, Action<ASyncTask<ReturnType>, Exception> error, Action<ASyncTask<ReturnType>, int, String> status = null) {
			// Callbacks set after start() miss any status updates sent before this call.
			lock (this) {
				this.responseCallback = resp;
				this.errorCallback = error;
				this.statusCallback = status;
			}
		}

		/// <summary>
		/// Annuler la tâche
		/// //!\\ Les threads bloqués HORS du contrôle de la tâche courrante continueront de s'exécuter !!
		/// </summary>
		public void cancel() {
			// Cancelling does not stop run(). It only suppresses later status, result and error
			// callbacks.
			lock (this) {
				this._cancel = true;
			}
		}

		protected void setProgress(int p) {
			lock (this) {
				progress = p;
				if (!_cancel && statusCallback != null)
					statusCallback(this, progress, currentAction);
			}
		}

		protected void setCurrentAction(String a) {
			lock (this) {
				currentAction = a;
				if (!_cancel && statusCallback != null)
					statusCallback(this, progress, currentAction);
			}
		}

		public void setCurrentActionAndProgress(String a, int p) {
			lock (this) {
				currentAction = a;
				progress = p;
				if (!_cancel && statusCallback != null)
					statusCallback(this, progress, currentAction);
			}
		}

		private void privateRun() {
			try {
				result = run();
			} catch (Exception e) {
				error = e;
			}
			lock (this) {
				// Progress becomes 100 here, but no status callback reports it.
				progress = 100;
				if (error != null && !_cancel && errorCallback != null) {
					errorCallback(this, error);
				} else if (!_cancel && responseCallback != null) {
					responseCallback(this, result);
				}
			}
		}

		public void start() {
			thread = new Thread(this.privateRun);
			thread.Start();
		}
	}

	/// <summary>
	/// Bounded blocking queue. Close() wakes every waiting producer and consumer.
	/// </summary>
	class SizeQueue<T> {

		private readonly Queue<T> queue = new Queue<T>();
		private readonly int maxSize;
		private bool closed;

		public SizeQueue(int maxSize) {
			this.maxSize = maxSize;
			this.closed = false;
		}

		public void Enqueue(T item) {
			lock (queue) {
				// On bloque si la taille est dépassée
				while (queue.Count >= maxSize && !closed) {
					Monitor.Wait(queue);
				}
				if (closed) {
					// After Close(), Enqueue throws even if there is room.
					throw new InvalidOperationException("Queue is closed");
				}
				queue.Enqueue(item);
				Monitor.PulseAll(queue);
			}
		}

		public T Dequeue() {
			lock (queue) {
				// On attend que la queue soit non vide
				while (queue.Count == 0 && !closed) {
					Monitor.Wait(queue);
				}
				// Once closed, remaining items are still drained first. After that it returns
				// default(T), which looks the same as a stored default value.
				if (queue.Count == 0 && closed) {
					return default(T);
				}
				T item = queue.Dequeue();
				Monitor.PulseAll(queue);
				return item;
			}
		}

		public void Close() {
			lock (queue) {
				closed = true;
				Monitor.PulseAll(queue);
			}
		}

	}

}
