/*
 * Simulates a store in the editor. After delay seconds it builds a placeholder product for each id
 * in productIds and reports ready, and buying applies the product at once with no payment step.
 */
using UnityEngine;
using System.Linq;

public class EditorStore : MonoBehaviour, IStore
{
		public string[] productIds = new string[0];
		public float delay = 1.0f;
		private EditorStoreProduct[] products;

		private EventScheduler _scheduler;

		private bool _ready;
		public bool ready { get { return _ready; } }

		public IStoreProduct GetProduct (string id)
		{
				if (_ready) {
						// Null until ready, and null for ids not in productIds.
						return products.FirstOrDefault (p => p.id == id);
				} else {
						return null;
				}
		}

		public void RefreshProducts ()
		{
				_ready = false;
				// Only turns ready off and back on after the delay; the product list is not
				// rebuilt.
				_scheduler.ScheduleEvent (() => _ready = true, delay);
		}

		private void Awake ()
		{
	
				// Created in Awake so the scheduler exists when Start schedules the first load.
				_scheduler = gameObject.AddComponent<EventScheduler> ();
		}

		private void Start ()
		{
				_scheduler.ScheduleEvent (() => {
						products = (from id in productIds
						            select new EditorStoreProduct (id))
						.ToArray ();
						_ready = true;
				}, delay);
		}
}

public class EditorStoreProduct : IStoreProduct
{
		private string _id;
		private string _title;
		private string _description;
		private string _price;

		public EditorStoreProduct (string id)
		{
				_id = id;
				_title = "title - " + id;
				_description = "description - " + id;
				_price = "---";
		}

		public EditorStoreProduct (string id, string title, string description, string price)
		{
				_id = id;
				_title = title;
				_description = description;
				_price = price;
		}

		public string id { get { return _id; } }

		public string title { get { return _title; } }

		public string description { get { return _description; } }

		public string price { get { return _price; } }

		public void Buy ()
		{
				Linker.Get<PurchaseProducts> ().Apply (id);
		}
}
