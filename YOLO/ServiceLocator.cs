/*
 * Holds one service object per type in a dictionary, reached through a lazily created shared
 * instance. Callers register with Add, look up with Get or TryGet, and unregister with Remove.
 */
using System;
using System.Collections.Generic;

namespace YOLO
{
	public class ServiceLocator
	{
		private static ServiceLocator _instance;
		public static ServiceLocator Instance => _instance ?? ( _instance = new ServiceLocator() );
		
		private readonly Dictionary<Type, object> services;
		
		public ServiceLocator ()
		{
			services = new Dictionary<Type, object>();
		}
		
		public void Add<T> ( T service )
		{
			// The key is the static type argument, so a service added as a base type is not found
			// by Get of a derived type.
			var key = typeof( T );
			// Dictionary.Add throws when this type is already registered rather than replacing the
			// existing service.
			services.Add( key, service );
		}
		
		public void Add ( Type type, object service )
		{
			services.Add( type, service );
		}
		
		public void Remove<T> ()
		{
			var key = typeof( T );
			services.Remove( key );
		}
		
		public void Remove ( Type type )
		{
			services.Remove( type );
		}
		
		public T Get<T> ()
		{
			var key = typeof( T );

			if ( services.TryGetValue( key, out var service ) )
			{
				return ( T ) service;
			}
			
			throw new Exception( $"Service [{key}] not found." );
		}
		
		public T TryGet<T>()
		{
			var key = typeof( T );

			if ( services.TryGetValue( key, out var service ) )
			{
				return ( T ) service;
			}
			
			// When nothing is registered, this yields null for reference types and zero for value
			// types.
			return default;
		}
	}
}
