using System.Collections.Generic;
using AutoMapper;

namespace CymeVik.Common.Core
{
	public static class PropertyMapper
	{
		public static void AssertConfigurationIsValid()
		{
			Mapper.AssertConfigurationIsValid();
		}

		public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
		{
			return Mapper.CreateMap<TSource, TDestination>();
		}

		public static T2 Map<T1, T2>(T1 source, T2 destination)
		{
			return Mapper.Map(source, destination);
		}

		public static T2 Map<T1, T2>(T1 source)
		{
			return Mapper.Map<T1, T2>(source);
		}

		public static IEnumerable<TDestination> MapList<TSource, TDestination>(IEnumerable<TSource> source)
		{
			return Mapper.Map<IEnumerable<TSource>, IEnumerable<TDestination>>(source);
		}
	}
}
